// Stand-in for the Unity player itself: the part of the engine that a host program (the example, the tests)
// plays. It runs frames, registers the code that builds each scene and the assets that Resources.Load gives,
// feeds the pointer and keys, and clicks and drags controls as a finger would.
//   Step(seconds)    one frame: time, Starts, Updates, invokes, coroutines, LateUpdates, frame-end destroys
//   Run(seconds)     frames of FrameSeconds until that much time has passed
//   Reset()          destroys everything; clears time, input, scenes, resources, PlayerPrefs (memory) and the
//                    other stand-ins' statics
//   AddScene(name, build)     the code that builds a scene for SceneManager
//   AddResource(path, asset)  a prefab or asset for Resources.Load (a prefab leaves the scene and is not run)
//   Platform, StreamingAssetsPath, PersistentDataPath
//   MouseDown/MouseMove/MouseUp(screen), KeyDown(key)   input for the next frame
//   Click(selectable)   a pointer click, which only reaches an active, enabled, interactable control
//   Drag(go, from, to, steps)   begin, drag and end pointer events to the drag handlers on go, a frame a step
using System;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameSeconds = 1f / 30f;

        public static RuntimePlatform Platform = RuntimePlatform.Android;
        public static string StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        internal static event Action Resetting;

        static bool s_nextDown;
        static bool s_nextUp;
        static bool s_nextHeld;
        static Vector3 s_nextMouse;
        static readonly System.Collections.Generic.HashSet<KeyCode> s_nextKeys = new System.Collections.Generic.HashSet<KeyCode>();

        public static void Step(float seconds)
        {
            Input.s_mousePosition = s_nextMouse;
            Input.s_mouseDown = s_nextDown;
            Input.s_mouseUp = s_nextUp;
            Input.s_mouseHeld = s_nextHeld;
            Input.s_keysDown.Clear();
            Input.s_keysDown.UnionWith(s_nextKeys);
            s_nextDown = false;
            s_nextUp = false;
            s_nextKeys.Clear();
            Engine.Frame(seconds);
        }

        public static void Run(float seconds)
        {
            double end = Time.s_time + seconds - 1e-6;
            while (Time.s_time < end)
            {
                Step((float)Math.Min(FrameSeconds, end + 1e-6 - Time.s_time));
            }
        }

        public static void Reset()
        {
            Engine.Reset();
            Resources.Clear();
            PlayerPrefs.Forget();
            Time.s_time = 0;
            Time.s_deltaTime = 0f;
            Input.s_mousePosition = Vector3.zero;
            Input.s_mouseDown = Input.s_mouseUp = Input.s_mouseHeld = false;
            Input.s_keysDown.Clear();
            s_nextDown = s_nextUp = s_nextHeld = false;
            s_nextMouse = Vector3.zero;
            s_nextKeys.Clear();
            Random.s_random = new System.Random(1);
            if (Resetting != null)
            {
                Resetting();
            }
        }

        public static void AddScene(string name, Action build)
        {
            Engine.s_scenes[name] = build;
        }

        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject)
            {
                Engine.MakeAsset((GameObject)asset);
            }
            Resources.s_assets[path] = asset;
        }

        public static void MouseDown(Vector2 screen)
        {
            s_nextMouse = screen;
            s_nextDown = true;
            s_nextHeld = true;
        }

        public static void MouseMove(Vector2 screen)
        {
            s_nextMouse = screen;
        }

        public static void MouseUp(Vector2 screen)
        {
            s_nextMouse = screen;
            s_nextUp = true;
            s_nextHeld = false;
        }

        public static void KeyDown(KeyCode key)
        {
            s_nextKeys.Add(key);
        }

        /// <summary>
        /// Returns whether the click reached the control.
        /// </summary>
        public static bool Click(Selectable selectable)
        {
            if (!selectable || !selectable.isActiveAndEnabled || !selectable.IsInteractable())
            {
                return false;
            }
            PointerEventData data = new PointerEventData();
            data.position = Camera.main.WorldToScreenPoint(selectable.transform.position);
            foreach (IPointerClickHandler handler in selectable.GetComponents<IPointerClickHandler>())
            {
                if (!(handler is Behaviour) || ((Behaviour)handler).isActiveAndEnabled)
                {
                    handler.OnPointerClick(data);
                }
            }
            return true;
        }

        public static void Drag(GameObject target, Vector2 fromScreen, Vector2 toScreen, int steps)
        {
            PointerEventData data = new PointerEventData();
            data.position = fromScreen;
            data.pointerDrag = target;
            s_nextMouse = fromScreen;
            Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
            Step(FrameSeconds);
            for (int i = 1; i <= steps; i++)
            {
                Vector2 next = Vector2.Lerp(fromScreen, toScreen, (float)i / steps);
                data.delta = next - data.position;
                data.position = next;
                s_nextMouse = next;
                Send<IDragHandler>(target, h => h.OnDrag(data));
                Step(FrameSeconds);
            }
            Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
            Step(FrameSeconds);
        }

        static void Send<T>(GameObject target, Action<T> call)
        {
            if (!target || !target.activeInHierarchy)
            {
                return;
            }
            foreach (T handler in target.GetComponents<T>())
            {
                if (!(handler is Behaviour) || ((Behaviour)(object)handler).enabled)
                {
                    call(handler);
                }
            }
        }
    }
}
