// Stand-in for UnityEngine.Time (Unity engine is not available here): simulated clock advanced by Engine.Step
// by a fixed frame (Engine.FrameStep); deltaTime is that step scaled by timeScale.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled;
        static float s_Delta = 1f / 30f, s_UnscaledDelta = 1f / 30f;
        static float s_TimeScale = 1f;

        internal static void BeginFrame(float step)
        {
            s_UnscaledDelta = step;
            s_Delta = step * s_TimeScale;
            s_Unscaled += step;
            s_Time += s_Delta;
        }
        internal static void ResetClock()
        {
            s_Time = s_Unscaled = 0;
            s_TimeScale = 1f;
            s_Delta = s_UnscaledDelta = Engine.FrameStep;
        }

        public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0f ? 0f : value; }
        public static float deltaTime => s_Delta;
        public static float unscaledDeltaTime => s_UnscaledDelta;
        public static float time => (float)s_Time;
    }
}
