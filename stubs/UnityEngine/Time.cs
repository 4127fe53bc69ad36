// Stand-in for the game engine (UnityEngine): frame time (scaled by timeScale) and the real clock.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }

        /// <summary>
        /// Time moves only through Advance, and deltaTime is not capped the way Unity caps it at
        /// maximumDeltaTime.
        /// </summary>
        internal static void Advance(float unscaledDelta)
        {
            frameCount++;
            unscaledDeltaTime = unscaledDelta;
            deltaTime = unscaledDelta * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDelta;
        }
    }
}
