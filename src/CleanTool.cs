/*
 * A rub tool that fades each rubbed sprite by its rub count. When a sprite reaches zero alpha, it
 * shows a shine, disables and unregisters the collider, removes its indicator and counts one
 * cleared target. After five cleared targets, the tool returns to its origin and finishes.
 */
using UnityEngine;

public class CleanTool : RubTool {

    private int count;

    

    protected override void Start()
    {
        base.Start();
        count = 0;
    }
    protected override void OnRub(Collider2D col)
    {
        base.OnRub(col);
        SpriteRenderer sp = col.GetComponent<SpriteRenderer>();
        if (sp)
        {
            // Alpha is 1 minus rubs over rubCount; with rubCount 10, four rubs give 0.6. The
            // cleared branch needs exactly 0, which happens only when the count equals rubCount.
            float num = 1 - getCount(col.name) / (float)rubCount;
            sp.color = new Color(1, 1, 1, num);
            if (num == 0)
            {
                ShowParticle(sp.transform);
                col.enabled = false;
                removeCollider(col);
                removeIndicator(col.name);
                Debug.Log(col.name);
                End();
            }
        }
        
    }
    void End()
    {
        count++;
        // The threshold is a fixed five, independent of how many colliders the tool holds.
        if (count >= 5)
        {
            m_drag.BackPosition();
            finishTool();
        }   
    }

    protected void ShowParticle(Transform trans)
    {
        GameObject particle = GameObject.Instantiate(Resources.Load<GameObject>("BHUG4008/Particle/toolshine"));
        particle.transform.SetParent(trans, false);
        AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/UI/shiny");
    }
}
