// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
namespace UnityEngine
{
	public static class Application
	{
		internal static string pendingLevel;

		public static string loadedLevelName { get; internal set; }
		public static bool isQuitting { get; internal set; }

		// Scenes are not written: the load happens at the end of the frame, clears the objects not
		// kept with DontDestroyOnLoad, and creates nothing.
		public static void LoadLevel(string name) { pendingLevel = name; }
		public static void Quit() { isQuitting = true; }
	}

	public static class Debug
	{
		public static void LogError(object message) { System.Console.Error.WriteLine("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
