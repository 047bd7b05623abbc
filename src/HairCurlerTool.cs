/*
 * Hair curler drag tool that needs four drops on a target. Each drop disables dragging, starts the
 * animator, and snaps the tool to a fixed local spot for that drop. Two seconds later the role
 * gets the curl stage equal to the drop count, and the tool is returned. Reaching four drops
 * finishes tool 1.
 */
using UnityEngine;
using System.Collections;

public class HairCurlerTool : CollisionTriggerTool
{
    private int count;
    public Animator anim;
    protected override void Start()
    {
        base.Start();
        count = 0;
    }


    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            removeIndicators();
            m_drag.enabled = false;
            // Counts drops; Curly reads this value after its delay as the curl stage.
            count++;
            anim.enabled = true;
            StartCoroutine(Curly());
            // The first drop also plays the hairstyle sound; drops beyond four keep the tool where
            // it was dropped.
            if (count==1)
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4008/Sound/Level4/hairstyle", 1f, 0f, true);
                transform.localPosition = new Vector2(-34f, 66f);
            }
            else if(count == 2)
            {
                transform.localPosition = new Vector2(-90f, 16f);
            }else if (count == 3)
            {
                transform.localPosition = new Vector2(260f, 59f);
            }
            else if (count == 4)
            {
                transform.localPosition = new Vector2(303f, 59f);
            }
           
        }
    }

    IEnumerator Curly()
    {
        yield return new WaitForSeconds(2f);
        anim.enabled = false;
        MakeUpUI.Instance.role.SetHairCurly(count);
        m_drag.enabled = true;
        m_drag.BackPosition();
        // For example, on the fourth drop count is 4, so the role gets curl stage 4 and
        // FinishTool1 runs.
        if (count>=4)
        {
            MakeUpUI.Instance.FinishTool1();
        }
    }
}
