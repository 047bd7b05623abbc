using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hint markers over tool targets, one per name. They sit at the scene root, so a scene change
/// takes them away with it.
/// </summary>
public class Indicators : Singleton<Indicators>
{
    private readonly Dictionary<string, ToolTips> m_indicators = new Dictionary<string, ToolTips>();

    private Indicators() {}

    /// <summary>
    /// A marker already shown under this name is replaced.
    /// </summary>
    public void showIndicator(Vector3 pos, string name, ToolTips.Direction direction, ToolTips prefab)
    {
        removeIndicator(name);
        ToolTips tips = Object.Instantiate(prefab);
        tips.transform.position = pos;
        m_indicators[name] = tips;
    }

    public void removeIndicator(string name)
    {
        ToolTips tips;
        if (m_indicators.TryGetValue(name, out tips))
        {
            if (tips != null)
            {
                Object.Destroy(tips.gameObject);
            }
            m_indicators.Remove(name);
        }
    }
}
