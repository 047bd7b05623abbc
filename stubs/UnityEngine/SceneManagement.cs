// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement, AsyncOperation): a scene is the
// code the host registered with Host.AddScene; loading one destroys every object not kept by DontDestroyOnLoad,
// then builds the new one. A load happens at the end of the frame, an asynchronous one on the next frame.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;

        public bool isDone { get { return m_isDone; } }
        public float progress { get { return m_isDone ? 1f : 0f; } }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name;

        public string name { get { return m_name; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { m_name = Engine.s_sceneName };
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
        }
    }
}
