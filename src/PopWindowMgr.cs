using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens pop-up windows from their prefabs under the root Canvas.
/// </summary>
public class PopWindowMgr : Singleton<PopWindowMgr>
{
    /// <summary>
    /// The last window opened under each name; a destroyed one compares equal to null.
    /// </summary>
    private readonly Dictionary<string, PopWindow> m_windows = new Dictionary<string, PopWindow>();

    private PopWindowMgr() {}

    /// <summary>
    /// With singleInstance, a window of this name that is still open is returned as it is and no
    /// second one opens (its onPreOpen is not run again), so a repeated key or tap cannot stack
    /// copies.
    /// </summary>
    public T Open<T>(string name, WindowAnimationType animType = WindowAnimationType.ScaleFromCenter, Action onPreOpen = null, Action onPostOpen = null, Action onPostClose = null, bool singleInstance = false) where T : PopWindow
    {
        PopWindow open;
        if (singleInstance && m_windows.TryGetValue(name, out open) && open != null)
        {
            return open as T;
        }
        GameObject window = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(Constants.GAME_ID + "/Prefab/" + name));
        window.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        T popWindow = window.GetComponent<T>();
        m_windows[name] = popWindow;
        popWindow.Open(animType, onPreOpen, onPostOpen, onPostClose);
        return popWindow;
    }
}
