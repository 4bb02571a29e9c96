// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		internal static int pendingWidth, pendingHeight;
		internal static bool pendingFull, pending;

		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static bool fullScreen { get; set; }
		// The monitor's own size (the host sets it); in full screen the current mode.
		public static Resolution desktop;
		public static Resolution currentResolution
		{
			get { return fullScreen ? new Resolution { width = width, height = height, refreshRate = desktop.refreshRate } : desktop; }
		}
		// The monitor's modes; the host sets them.
		public static Resolution[] resolutions = new Resolution[0];

		// Applied at the end of the frame, as Unity does.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			pendingWidth = width; pendingHeight = height; pendingFull = fullscreen; pending = true;
		}

		internal static void Apply()
		{
			if (!pending) return;
			pending = false;
			width = pendingWidth; height = pendingHeight; fullScreen = pendingFull;
		}

		internal static void Reset()
		{
			pending = false;
			width = 1024; height = 768; fullScreen = false;
			desktop = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
			int[,] modes = { { 800, 600 }, { 1024, 768 }, { 1152, 864 }, { 1280, 720 }, { 1280, 800 }, { 1280, 960 }, { 1280, 1024 },
				{ 1360, 768 }, { 1366, 768 }, { 1440, 900 }, { 1600, 900 }, { 1680, 1050 }, { 1920, 1080 } };
			resolutions = new Resolution[modes.GetLength(0)];
			for (int i = 0; i < resolutions.Length; i++)
				resolutions[i] = new Resolution { width = modes[i, 0], height = modes[i, 1], refreshRate = 60 };
		}
	}
}
