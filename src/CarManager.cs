/*
 * Applies the visible results of the car repair steps. Each public setter changes a Bones2D slot's
 * display index, hides a slot or enables mesh renderers. Most of them also call
 * ShowLittleToolParticle, which plays a shine sound and spawns a shine particle at a world
 * position. CarTool and CarUI's FinishTool methods are the callers.
 */
using UnityEngine;

public class CarManager : MonoBehaviour
{

    public Bones2D.Slot car_electric;
    public Bones2D.Slot glass1;
    public Bones2D.Slot glass2;
    public GameObject glassObj;
    public Bones2D.Slot lampshadeRight;
    public MeshRenderer lampshadeLeft;
    public MeshRenderer lampshadeLight;
    // Use this for initialization
    void Start()
    {

    }
    public void SetGlass()
    {
        glass1.gameObject.SetActive(false);
        glass2.displayIndex = 0;
        glassObj.SetActive(false);
        ShowLittleToolParticle(glassObj.transform.GetChild(0).transform.position);
    }
    public void SetElectric(int index)
    {
        // A negative index hides the whole electric slot and plays the shine at its first child.
        // Any other value goes straight to displayIndex. CarTool passes 0 on hover, and
        // FinishTool1 and FinishTool5 pass -1.
        if (index < 0)
        {
            car_electric.gameObject.SetActive(false);
            ShowLittleToolParticle(car_electric.transform.GetChild(0).transform.position);
        }
        else
        {
            car_electric.displayIndex = index;
        }
    }
    public void SetLight()
    {
        lampshadeRight.displayIndex = 0;
        lampshadeLeft.enabled = true;
        lampshadeLight.enabled = true;
        ShowLittleToolParticle(lampshadeLeft.transform.position);
        // The second shine sits 4 units left of the right lampshade's own position.
        ShowLittleToolParticle(lampshadeRight.transform.position + new Vector3(-4, 0, 0));
    }
    void ShowLittleToolParticle(Vector3 pos)
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/shiny");
        GameObject particle = Instantiate(Resources.Load<GameObject>("BHUG4008/Particle/toolshine"));
        // The particle is parented under the root Canvas without keeping world position. The world
        // position is assigned only afterwards, so the parent's transform doesn't shift it.
        particle.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        particle.transform.position = pos;
    }
}
