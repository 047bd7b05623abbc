/*
 * A draggable car tool. When it is dropped over any collider, it snaps back, clears its indicators
 * and opens the popup window for its CarType. ElectricBox and Light open their window through a
 * one-second coroutine, while Gas and Glass open theirs immediately. ElectricBox first switches
 * the car's electric slot to display index 0.
 */
using System.Collections;
using UnityEngine;

public class CarTool : CollisionTriggerTool {

    public enum CarType
    {
        ElectricBox,
        Glass,
        Light,
        Gas
    }
    public CarType type;

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        // Only a non-empty hover set triggers anything. An empty array leaves the tool where it
        // was dropped.
        if (hoverObjs.Length > 0)
        {
            HoverEvent();
            m_drag.BackPosition();
            removeIndicators();
        }
    }
    void HoverEvent()
    {
        switch (type)
        {
            case CarType.ElectricBox:
                CarUI.Instance.carManager.SetElectric(0);
                StartCoroutine(ShowWindow());
                break;
            case CarType.Gas:
                Singleton<PopWindowMgr>.Instance.Open<GasWindow>("GasWindow", WindowAnimationType.ScaleFromCenter);
                break;
            case CarType.Glass:
                Singleton<PopWindowMgr>.Instance.Open<GlassWindow>("GlassWindow", WindowAnimationType.ScaleFromCenter);
                break;
            case CarType.Light:
                StartCoroutine(ShowWindow());
                break;
        }
    }
    IEnumerator ShowWindow()
    {
        yield return new WaitForSeconds(1f);
        // This coroutine serves two types: anything other than ElectricBox opens LightWindow, and
        // only Light reaches here from HoverEvent.
        if (type == CarType.ElectricBox)
        {
            Singleton<PopWindowMgr>.Instance.Open<ElectricBoxWindow>("ElectricBoxWindow",WindowAnimationType.ScaleFromCenter);
        }
        else
        {
            Singleton<PopWindowMgr>.Instance.Open<LightWindow>("LightWindow", WindowAnimationType.ScaleFromCenter);
        }
    }
}
