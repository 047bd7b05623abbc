/*
 * A rub tool that fades each rubbed sprite and bounces the tool icon while rubbing. When a sprite
 * becomes fully transparent, the tool returns to its place, finishes and removes its indicators.
 */
using UnityEngine;
using DG.Tweening;

public class PuffTool : RubTool {

    /// <summary>
    /// Blocks a new bounce while one is running. It is reset when the 0.8 s sequence completes.
    /// </summary>
    private bool canPlay = false;

    protected override void Start()
    {
        base.Start();
        canPlay = true;
    }

    protected override void OnRub(Collider2D col)
    {
        base.OnRub(col);
        SpriteRenderer spr = col.transform.GetComponent<SpriteRenderer>();
        if (spr != null)
        {
            // Fraction of rubs still left. With rubCount 10 and 4 rubs counted, alpha is 0.6; at
            // 10 rubs it reaches 0.
            float alpha = ((float)(rubCount - getCount(col.name))) / rubCount;
            spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, alpha);
            if (canPlay)
            {
                canPlay = false;
                DoScale();
            }
            if (alpha <= 0)
            {
                m_drag.BackPosition();
                finishTool();
                removeIndicators();
            }
        }
    }

    private void DoScale()
    {
        var seq = DOTween.Sequence();
        seq.Append(tool_default_Image.gameObject.GetComponent<RectTransform>().DOScale(new Vector2(1.1f, 1.1f), 0.2f))
            .Append(tool_default_Image.gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.2f))
            .Append(tool_default_Image.gameObject.GetComponent<RectTransform>().DOScale(new Vector2(1.1f, 1.1f), 0.2f))
            .Append(tool_default_Image.gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.2f)).OnComplete(()=> {
                canPlay = true;
            });
    }

}
