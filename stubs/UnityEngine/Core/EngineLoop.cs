// The player loop of the engine stand-in. EngineLoop is the stand-in's OWN class (Unity has no such type):
// the example program and the tests call it to run frames. Frame order: Time advances; a pending scene load;
// pending Starts; FixedUpdate; Update; coroutines and Invoke; Updating; LateUpdate; end of frame
// (WaitForEndOfFrame resumes, deferred Destroys run). Time stands in for Unity's Time (members src calls).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FrameDeltaTime { get; set; } = 0.02f;
        public static event Action Updating;
        public static event Action Resetting;
        internal static bool inFixedUpdate;
        static float fixedAccumulator;

        public static void Step()
        {
            float dt = Math.Max(0f, FrameDeltaTime);
            Time.Advance(dt);
            Input.BeginFrame();
            SceneManager.RunPendingLoad();
            Lifecycle.RunStarts();
            fixedAccumulator += dt * Time.timeScale;
            for (int n = 0; n < 10 && Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f; n++)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                inFixedUpdate = true;
                try { Lifecycle.RunPhase(Lifecycle.FixedUpdate); }
                finally { inFixedUpdate = false; }
            }
            Lifecycle.RunPhase(Lifecycle.Update);
            Coroutines.RunFrame();
            Lifecycle.Guard(() => Updating?.Invoke());
            Lifecycle.RunPhase(Lifecycle.LateUpdate);
            Coroutines.RunEndOfFrame();
            Lifecycle.RunDestroys();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static bool RunUntil(Func<bool> done, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Step();
            }
            return done();
        }

        public static void Reset()
        {
            foreach (var go in Lifecycle.objects.ToArray())
                if (go.m_Transform.m_Parent == null) Lifecycle.DestroyNow(go);
            Lifecycle.ResetState();
            Coroutines.ResetState();
            Time.ResetState();
            Input.ResetState();
            SceneManager.ResetState();
            Resources.ResetState();
            Application.ResetState();
            PlayerPrefs.ResetState();
            Screen.ResetState();
            fixedAccumulator = 0f;
            Resetting?.Invoke();
        }
    }

    public static class Time
    {
        static float s_Delta, s_Unscaled, s_TimeScale = 1f, s_FixedDelta = 0.02f;
        public static float deltaTime => EngineLoop.inFixedUpdate ? s_FixedDelta : s_Delta;
        public static float unscaledDeltaTime => s_Unscaled;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// This is the sum of the unscaled frame deltas, not real elapsed time as in Unity, so it
        /// stands still between Step calls and goes back to zero in ResetState.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }
        public static float fixedDeltaTime { get => s_FixedDelta; set => s_FixedDelta = Math.Max(0.0001f, value); }
        public static float fixedUnscaledDeltaTime => s_TimeScale > 0f ? s_FixedDelta / s_TimeScale : s_FixedDelta;

        /// <summary>
        /// The delta is whatever Step passes in (EngineLoop.FrameDeltaTime, 0.02 by default), not a
        /// measured frame time as in Unity, so time, unscaledTime and frameCount move only when a
        /// frame is stepped.
        /// </summary>
        internal static void Advance(float dt)
        {
            s_Unscaled = dt;
            s_Delta = dt * s_TimeScale;
            time += s_Delta;
            unscaledTime += dt;
            frameCount++;
        }

        internal static void ResetState()
        {
            s_Delta = s_Unscaled = 0f;
            s_TimeScale = 1f;
            s_FixedDelta = 0.02f;
            time = unscaledTime = fixedTime = 0f;
            frameCount = 0;
        }
    }
}
