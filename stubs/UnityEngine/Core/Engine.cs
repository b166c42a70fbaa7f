// Host-facing driver of the engine stand-in (not a Unity API): resets the world, registers scenes and assets, runs frames.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame of the stand-in lasts 1/30 s of unscaled time.
        private const float FrameTime = 1f / 30f;

        internal static bool s_InFrame;

        // Empties the world (every object, DontDestroyOnLoad ones too), unloads scenes and resets time, input,
        // physics, PlayerPrefs and the save folder. Registered scenes and assets stay.
        public static void Reset()
        {
            s_InFrame = false;
            World.Clear();
            Scheduler.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.EngineReset();
            Random.EngineReset();
            Physics.EngineReset();
            PlayerPrefs.Reset();
            Application.Reset();
            Resources.Reset();
            GameSparks.Core.GSServer.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            UnityEngine.Analytics.Analytics.Events.Clear();
            string folder = Application.persistentDataPath;
            foreach (string dir in Directory.GetDirectories(folder))
            {
                Directory.Delete(dir, true);
            }
            foreach (string file in Directory.GetFiles(folder))
            {
                File.Delete(file);
            }
        }

        // The stand-in of a scene file: loading the scene runs the set-up, which creates the scene's objects.
        public static void RegisterScene(string name, Action setup)
        {
            if (!SceneManager.s_Setups.ContainsKey(name))
            {
                SceneManager.s_Registered.Add(name);
            }
            SceneManager.s_Setups[name] = setup;
        }

        // An asset for Resources.Load; a GameObject becomes a prefab asset (out of the live world, no life cycle).
        public static void RegisterAsset(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null && !go.m_IsAsset)
            {
                if (go.m_Transform.m_Parent != null)
                {
                    go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                    go.m_Transform.m_Parent = null;
                }
                World.MakeAsset(go);
            }
            Resources.Register(path, asset);
        }

        // A new prefab asset root: components added to it, and objects parented under it, get no life cycle.
        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            World.MakeAsset(go);
            return go;
        }

        // One frame: FixedUpdate and physics, Start, Update, Invokes, coroutines, navigation, LateUpdate,
        // end-of-frame coroutines, destruction and scene loads, then the end of the input frame.
        public static void Step()
        {
            s_InFrame = true;
            try
            {
                Time.s_FrameCount++;
                Time.s_UnscaledDeltaTime = FrameTime;
                Time.s_UnscaledTime += FrameTime;
                Time.s_DeltaTime = FrameTime * Time.s_TimeScale;
                Time.s_Time += Time.s_DeltaTime;

                World.RunStarts();
                while (Time.s_FixedDeltaTime > 0f && Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1e-6)
                {
                    Time.s_FixedTime += Time.s_FixedDeltaTime;
                    Time.s_InFixedStep = true;
                    try
                    {
                        World.RunUpdates(2);
                        Physics.EngineFixedStep();
                    }
                    finally
                    {
                        Time.s_InFixedStep = false;
                    }
                }
                World.RunStarts();
                World.RunUpdates(0);
                Scheduler.RunInvokes();
                Scheduler.RunCoroutines(false);
                NavMeshAgent.EngineStep(Time.deltaTime);
                World.RunUpdates(1);
                Scheduler.RunCoroutines(true);
                World.RunPendingDestroys();
                SceneManager.EndOfFrame();
                Input.EngineEndFrame();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        // Steps frames for that much unscaled time, so a paused game (timeScale 0) still advances.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // The application's end: OnApplicationQuit on every behaviour, PlayerPrefs saved, every object destroyed.
        public static void Quit()
        {
            World.ApplicationQuit();
            PlayerPrefs.Save();
            World.Clear();
            Scheduler.Clear();
        }
    }
}
