// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// Assets by path: first what the host registered, then a placeholder from the Resources folder
	// next to the program (a silent .wav or a blank .png), else null.
	public static class Resources
	{
		// Written by Engine.Register and cleared by Engine.Reset.
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		// Placeholders are read once per path.
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (registered.TryGetValue(path, out asset) && asset != null)
				return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
			if (!placeholders.TryGetValue(path, out asset) || asset == null)
			{
				asset = ReadPlaceholder(path);
				if (asset != null) placeholders[path] = asset;
			}
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		// Nothing is held that could be freed.
		public static void UnloadUnusedAssets() { }

		static Object ReadPlaceholder(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (File.Exists(file + ".wav"))
				return AudioClip.FromWav(file + ".wav", name);
			if (File.Exists(file + ".png"))
			{
				// The size is in the IHDR chunk, big-endian at bytes 16 to 23.
				byte[] head = new byte[24];
				using (FileStream stream = File.OpenRead(file + ".png"))
					stream.ReadAtLeast(head, head.Length, false);
				int width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
				int height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
				var texture = new Texture2D(width, height);
				texture.name = name;
				return texture;
			}
			return null;
		}
	}
}
