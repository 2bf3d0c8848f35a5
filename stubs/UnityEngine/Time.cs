// Stand-in for the Unity engine's Time (UnityEngine assembly): the clock the player loop advances by the step the
// host gives each frame. realtimeSinceStartup is the sum of the unscaled steps.
namespace UnityEngine
{
	public static class Time
	{
		static float timeScaleValue = 1f, fixedDeltaTimeValue = 0.02f, deltaTimeValue;
		internal static float fixedAccumulator, levelLoadTime;
		internal static bool inFixedStep;

		public static float time { get; private set; }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTimeValue : deltaTimeValue; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return timeScaleValue; }
			set { timeScaleValue = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime { get { return fixedDeltaTimeValue; } set { fixedDeltaTimeValue = value; } }

		internal static void BeginFrame(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			realtimeSinceStartup += step;
			deltaTimeValue = step * timeScaleValue;
			time += deltaTimeValue;
		}

		internal static void Reset()
		{
			time = 0f; deltaTimeValue = 0f; unscaledDeltaTime = 0f; realtimeSinceStartup = 0f; fixedTime = 0f;
			frameCount = 0; timeScaleValue = 1f; fixedDeltaTimeValue = 0.02f; fixedAccumulator = 0f; levelLoadTime = 0f;
			inFixedStep = false;
		}
	}
}
