/*
 * Lets the necklace sprite be dragged into the box. It draws on the UI sorting layer while dragged
 * and on Default after returning. When it hovers a collider named box, it calls
 * BoxManager.ShowNecklace and hides itself.
 */
using UnityEngine;

public class NecklaceDrag : SpriteCollisionTriggerTool {

    public BoxManager box;

    protected override void OnBeginDragAction(SpriteDrag drag)
    {
        base.OnBeginDragAction(drag);
        GetComponent<SpriteRenderer>().sortingLayerName = "UI";
    }

    protected override void OnTweenBackAction(SpriteDrag obj)
    {
        base.OnTweenBackAction(obj);
        GetComponent<SpriteRenderer>().sortingLayerName = "Default";
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            foreach (Collider2D item in hoverObjs)
            {
                if (item.name == "box")
                {
                    box.ShowNecklace();
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
