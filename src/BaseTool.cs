using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A level's drag tool: follows the UGUIDrag on its object, points at its targets with indicators
/// while it is dragged, and raises OnFinished when its job is done.
/// </summary>
public class BaseTool : MonoBehaviour
{
    /// <summary>
    /// The name UIController.getTool finds this tool by.
    /// </summary>
    public string toolName = "";
    /// <summary>
    /// The tool's icon; defaults to the Image on this object.
    /// </summary>
    public Image tool_default_Image;
    public ToolTips toolTipsPrefab;

    public event Action<BaseTool> OnFinished;
    /// <summary>
    /// Asked before a drag may start; UIController answers through checkToolsEnable.
    /// </summary>
    public event Func<BaseTool, bool> toolEnableCheckHandler;

    protected UGUIDrag m_drag;
    /// <summary>
    /// The sprite the icon shows at rest, taken from the icon at Start.
    /// </summary>
    protected Sprite m_tool_default_sprite;
    private List<string> m_indicators = new List<string>();

    protected virtual void Start()
    {
        m_drag = GetComponent<UGUIDrag>();
        m_drag.OnBeginDragAction += OnDragToolBegin;
        m_drag.OnDragAction += OnDragTool;
        m_drag.OnEndDragAction += OnDragToolEnd;
        m_drag.canDragCheck = () => toolEnableCheckHandler == null || toolEnableCheckHandler(this);

        if (tool_default_Image == null)
        {
            tool_default_Image = GetComponent<Image>();
        }
        if (tool_default_Image)
        {
            m_tool_default_sprite = tool_default_Image.sprite;
        }
    }

    public void finishTool()
    {
        if (OnFinished != null)
        {
            OnFinished(this);
        }
    }

    /// <summary>
    /// Locks the tool once its level is done.
    /// </summary>
    public void OnLevelDone()
    {
        GetComponent<UGUIDrag>().canDrag = false;
        removeIndicators();
    }

    protected virtual void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        showIndicators();
    }

    protected virtual void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
    }

    protected virtual void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        removeIndicators();
    }

    /// <summary>
    /// Shows the indicators of the tool's targets at drag begin; a plain tool has none.
    /// </summary>
    public virtual void showIndicators()
    {
    }

    protected void showIndicator(Collider2D col)
    {
        Indicators.Instance.showIndicator(col.bounds.center, col.name, ToolTips.Direction.FACE_DEFAULT, toolTipsPrefab);
        m_indicators.Add(col.name);
    }

    protected void removeIndicator(string name)
    {
        Indicators.Instance.removeIndicator(name);
        m_indicators.Remove(name);
    }

    public void removeIndicators()
    {
        foreach (string name in m_indicators)
        {
            Indicators.Instance.removeIndicator(name);
        }
        m_indicators.Clear();
    }
}
