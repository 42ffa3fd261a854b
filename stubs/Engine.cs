// Stand-in for the game engine's player loop. Not part of the engine's API: the host (the tests, the
// example) calls it to run frames. Each frame, in a fixed time step: Start for new scripts,
// FixedUpdate, trigger events, Update, coroutines, LateUpdate, end-of-frame waits, a pending scene load.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds a frame; the fixed step is the same, so one FixedUpdate a frame.</summary>
        public const float Step = 0.02f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static double Now;

        public static long FrameCount { get; private set; }

        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>A fresh, empty world at time zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray()) go.DestroyTree();
            Objects.Clear();
            Behaviours.Clear();
            Scheduler.Reset();
            Physics2D.Reset();
            SceneManager.Reset();
            Random.InitState(0);
            Errors.Clear();
            Now = 0;
            FrameCount = 0;
        }

        public static void Frame()
        {
            FrameCount++;
            Now = FrameCount * (double)Step;
            CallStarts();
            Call("FixedUpdate");
            Physics2D.Simulate();
            CallStarts();
            Call("Update");
            Scheduler.Resume(false);
            Call("LateUpdate");
            Scheduler.Resume(true);
            SceneManager.LoadPending();
            Behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Run(float seconds)
        {
            for (long i = (long)Math.Round(seconds / Step); i > 0; i--) Frame();
        }

        /// <summary>Runs frames until the condition holds; false if it still doesn't after the time given.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60)
        {
            for (long i = (long)Math.Round(maxSeconds / Step); i > 0; i--)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        static void CallStarts()
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
                if (!b.started && b.isActiveAndEnabled) b.CallStart();
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) b.Send(message);
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.Step;
        public static float fixedDeltaTime => Engine.Step;
        public static float time => (float)Engine.Now;
    }
}
