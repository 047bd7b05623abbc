using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what a Unity scene or prefab file would hold: objects, their components and the fields the editor
/// would have wired. Fill gives every empty public or [SerializeField] component/GameObject field a child object
/// of its own, named after the field, for the engine's and the libraries' types; tests set by hand the game's own
/// types and the fields that matter.
/// </summary>
public static class Build
{
    public static GameObject Canvas()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    public static GameObject Object(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Object(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// A component with its fields filled as the editor would have wired them.
    /// </summary>
    public static T Filled<T>(string name, Transform parent = null) where T : Component
    {
        return Fill(Add<T>(name, parent));
    }

    public static T Fill<T>(T component) where T : Component
    {
        for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool serialized = f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
                if (!serialized || f.GetValue(component) is UnityEngine.Object && (UnityEngine.Object)f.GetValue(component))
                {
                    continue;
                }
                GameObject child = null;
                if (f.FieldType == typeof(GameObject))
                {
                    child = Object(f.Name, component.transform);
                    f.SetValue(component, child);
                }
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType.Assembly == typeof(Host).Assembly)
                {
                    child = Object(f.Name, component.transform);
                    f.SetValue(component, f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform) ? child.transform : child.AddComponent(f.FieldType));
                }
                if (child != null && typeof(Selectable).IsAssignableFrom(f.FieldType))
                {
                    child.AddComponent<Image>();
                }
            }
        }
        return component;
    }

    /// <summary>
    /// Registers a prefab for Resources.Load at path; its scripts don't run until it is instantiated.
    /// </summary>
    public static T Prefab<T>(string path, Action<T> wire = null) where T : Component
    {
        GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform));
        go.SetActive(false);
        T component = Fill(go.AddComponent<T>());
        if (wire != null)
        {
            wire(component);
        }
        Host.AddResource(path, go);
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// A pop-up window prefab under GAME_ID/Prefab/name, as PopWindowMgr opens it.
    /// </summary>
    public static T Window<T>(string name, Action<T> wire = null) where T : PopWindow
    {
        return Prefab<T>(Constants.GAME_ID + "/Prefab/" + name, wire);
    }

    /// <summary>
    /// A drag target at x, y under parent.
    /// </summary>
    public static BoxCollider2D Collider(Transform parent, float x, float y)
    {
        BoxCollider2D col = Add<BoxCollider2D>("col", parent);
        col.transform.localPosition = new Vector3(x, y);
        return col;
    }

    /// <summary>
    /// A plate tool at x, y under parent: its icon, its drag and the tool script.
    /// </summary>
    public static T Tool<T>(Transform parent, float x, float y, ToolTips tips) where T : CollisionTriggerTool
    {
        GameObject go = Object(typeof(T).Name, parent);
        go.transform.localPosition = new Vector3(x, y);
        go.AddComponent<Image>();
        go.AddComponent<UGUIDrag>();
        T tool = go.AddComponent<T>();
        tool.toolTipsPrefab = tips;
        return tool;
    }

    /// <summary>
    /// The host's drag of item from where it stands onto target, a frame a step.
    /// </summary>
    public static void Drag(Component item, Component target, int steps = 1)
    {
        Host.Drag(item.gameObject, Camera.main.WorldToScreenPoint(item.transform.position), Camera.main.WorldToScreenPoint(target.transform.position), steps);
    }

    /// <summary>
    /// Registers the scene and loads it at once.
    /// </summary>
    public static void Scene(string name, Action build)
    {
        Host.AddScene(name, build);
        UnityEngine.SceneManagement.SceneManager.LoadScene(name);
    }
}
