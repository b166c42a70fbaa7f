// Stand-in for UnityEngine.SceneManagement and AsyncOperation (Unity engine): scenes are set-ups the host registered under a name, loaded Single or Additive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string m_SceneName;
        internal int m_SceneIndex;
        internal SceneManagement.LoadSceneMode m_Mode;
        internal int m_Frames;
        private bool m_IsDone;
        private float m_Progress;

        internal AsyncOperation()
        {
            allowSceneActivation = true;
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_Progress; }
        }

        public bool allowSceneActivation { get; set; }

        // One more frame of loading: the scene reaches 0.9 after two frames and activates once allowed.
        internal bool Tick()
        {
            m_Frames++;
            m_Progress = Math.Min(0.9f, 0.45f * m_Frames);
            if (m_Progress < 0.9f || !allowSceneActivation)
            {
                return false;
            }
            SceneManagement.SceneManager.LoadNow(m_SceneName, m_SceneIndex, m_Mode);
            m_Progress = 1f;
            m_IsDone = true;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData
    {
        public string name;

        public SceneData(string name)
        {
            this.name = name;
        }
    }

    public struct Scene
    {
        internal SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public string name
        {
            get { return m_Data != null ? m_Data.name : null; }
        }
    }

    public static class SceneManager
    {
        internal static readonly List<string> s_Registered = new List<string>();
        internal static readonly Dictionary<string, Action> s_Setups = new Dictionary<string, Action>();
        internal static readonly List<SceneData> s_Loaded = new List<SceneData>();
        internal static SceneData s_Active;
        internal static SceneData s_DontDestroy;
        private static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();
        private static readonly List<AsyncOperation> s_PendingAsync = new List<AsyncOperation>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            Reset();
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Pending.Clear();
            s_PendingAsync.Clear();
            s_Active = new SceneData("Untitled");
            s_Loaded.Add(s_Active);
            s_DontDestroy = new SceneData("DontDestroyOnLoad");
        }

        public static int sceneCount
        {
            get { return s_Loaded.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(s_Loaded[index]);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_Active);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Request(sceneName, -1, mode, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Request(sceneName, -1, mode, true);
        }

        // A synchronous load outside a frame happens at once; inside a frame it waits for the frame's end.
        private static AsyncOperation Request(string sceneName, int index, LoadSceneMode mode, bool async)
        {
            if (!async && !Engine.s_InFrame)
            {
                LoadNow(sceneName, index, mode);
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.m_SceneName = sceneName;
            op.m_SceneIndex = index;
            op.m_Mode = mode;
            (async ? s_PendingAsync : s_Pending).Add(op);
            return op;
        }

        // End of frame: synchronous requests load; the first asynchronous one advances (they load in order).
        internal static void EndOfFrame()
        {
            AsyncOperation[] now = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (AsyncOperation op in now)
            {
                LoadNow(op.m_SceneName, op.m_SceneIndex, op.m_Mode);
            }
            if (s_PendingAsync.Count > 0 && s_PendingAsync[0].Tick())
            {
                s_PendingAsync.RemoveAt(0);
            }
        }

        internal static void LoadNow(string sceneName, int index, LoadSceneMode mode)
        {
            if (sceneName == null)
            {
                sceneName = index >= 0 && index < s_Registered.Count ? s_Registered[index] : "#" + index;
            }
            Action setup;
            if (!s_Setups.TryGetValue(sceneName, out setup))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            }
            // A name with no registered set-up is logged and then still loaded as an empty scene,
            // unloading the others in Single mode; Unity instead logs the error and leaves the
            // loaded scenes as they are.
            if (mode == LoadSceneMode.Single)
            {
                World.UnloadAllScenes();
            }
            SceneData scene = new SceneData(sceneName);
            s_Loaded.Add(scene);
            if (mode == LoadSceneMode.Single)
            {
                s_Active = scene;
            }
            World.RunSetup(scene, setup);
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler != null)
            {
                handler(new Scene(scene), mode);
            }
        }
    }
}
