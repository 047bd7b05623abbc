/*
 * Makes a draggable level tool that reacts when it is released over a collider. The tool snaps
 * back to its start position, and its type decides the result. The result is opening a popup
 * window, finishing the drink tool directly, or placing VR glasses. The glasses tool counts two
 * separate targets before it reports itself finished.
 */
using UnityEngine;

public class CinemaTool : CollisionTriggerTool
{
    public enum CinemaType
    {
        AirCondition,
        PopCorn,
        Drink,
        Candy,
        VRGlass
    }

    /// <summary>
    /// Number of distinct glasses targets already hit; reset in Start.
    /// </summary>
    private int glass_count;
    public CinemaType type;

    protected override void Start()
    {
        base.Start();
        glass_count = 0;
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        // An empty hover array means the tool was dropped over nothing, so nothing happens.
        if (hoverObjs.Length > 0)
        {
            // VRGlass has no case in SwitchType, so for glasses only the target checks below do
            // anything.
            SwitchType();
            m_drag.BackPosition();
            removeIndicators();
            // Only the first hovered collider is checked, and it is matched by GameObject name.
            if (type == CinemaType.VRGlass)
                if (hoverObjs[0].name == "girlglass")
                {
                    CinemaUI.Instance.girl_glass.enabled = true;
                    // Disabling the hit collider stops the same target from counting twice. Two
                    // hits are needed, one on each name, to reach glass_count 2.
                    hoverObjs[0].enabled = false;
                    glass_count++;
                    if (glass_count >= 2) finishTool();
                }
                else if (hoverObjs[0].name == "boyglass")
                {
                    CinemaUI.Instance.boy_glass.enabled = true;
                    hoverObjs[0].enabled = false;
                    glass_count++;
                    if (glass_count >= 2) finishTool();
                }
        }
    }

    private void SwitchType()
    {
        switch (type)
        {
            case CinemaType.AirCondition:
                // Drink finishes at once; the other three types hand over to a popup that reports
                // completion later.
                Singleton<PopWindowMgr>.Instance.Open<RemoteControlWindow>("RemoteControlWindow");
                break;
            case CinemaType.Candy:
                Singleton<PopWindowMgr>.Instance.Open<CandyWindow>("CandyWindow");
                break;
            case CinemaType.Drink:
                CinemaUI.Instance.FinishTool3();
                break;
            case CinemaType.PopCorn:
                Singleton<PopWindowMgr>.Instance.Open<PopcornWindow>("PopcornWindow");
                break;
        }
    }
}
