// Stand-in helper (no Unity API): runs the online services' deferred callbacks (server replies, ad and store events) on later engine frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Standins
{
    internal class ServiceRunner : MonoBehaviour
    {
        private class Pending
        {
            public int frame;
            public float seconds;
            public Action action;
        }

        private static ServiceRunner instance;
        private readonly List<Pending> pending = new List<Pending>();

        // Runs action on a later frame, once the given seconds of unscaled time have passed.
        public static void Post(float seconds, Action action)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("ServiceRunner");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<ServiceRunner>();
            }
            instance.pending.Add(new Pending { frame = Time.frameCount, seconds = seconds, action = action });
        }

        private void Update()
        {
            List<Pending> due = new List<Pending>();
            for (int i = 0; i < pending.Count; i++)
            {
                Pending p = pending[i];
                if (p.frame == Time.frameCount)
                    continue;
                p.seconds -= Time.unscaledDeltaTime;
                if (p.seconds <= 0f)
                    due.Add(p);
            }
            for (int i = 0; i < due.Count; i++)
            {
                pending.Remove(due[i]);
                due[i].action();
            }
        }
    }
}
