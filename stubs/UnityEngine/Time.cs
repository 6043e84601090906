// Stands in for Unity's engine: Time (fixed 1/60 s steps), Screen (720 x 1280) and SleepTimeout.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 1f / 60f * timeScale;
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
        /// <summary>
        /// Only stored, whereas Unity also applies it to the device's screen dimming.
        /// </summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
