using DG.Tweening;
using UnityEngine;

/// <summary>
/// The hint finger; callers hide it with SetActive(false) and show it again before the next hint.
/// </summary>
public class FingerTool : MonoBehaviour
{
    public static FingerTool Create()
    {
        GameObject finger = Instantiate(Resources.Load<GameObject>(Constants.GAME_ID + "/Prefab/FingerTool"));
        finger.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        return finger.GetComponent<FingerTool>();
    }

    /// <summary>
    /// Moves from one world point to the other in duration seconds, starting over each loop
    /// (-1 for ever).
    /// </summary>
    public void ShowTips(Vector3 from, Vector3 to, float duration, int loops = -1)
    {
        transform.DOKill();
        transform.position = from;
        transform.DOMove(to, duration).SetLoops(loops);
    }

    /// <summary>
    /// Pulses at a world point, growing from fromScale to toScale and back.
    /// </summary>
    public void ShowScale(Vector3 pos, Vector3 fromScale, Vector3 toScale, float duration = 1f, int loops = -1)
    {
        transform.DOKill();
        transform.position = pos;
        transform.localScale = fromScale;
        transform.DOScale(toScale, duration).SetLoops(loops, LoopType.Yoyo);
    }
}
