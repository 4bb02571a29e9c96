// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
namespace UnityEngine
{
	public static class Time
	{
		internal static float frameDelta, levelLoadTime;
		internal static bool inFixedStep;

		// Inside FixedUpdate deltaTime is the fixed step, as in Unity.
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; internal set; }
	}
}
