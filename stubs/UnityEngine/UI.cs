// Part of the plain stand-in for the Unity engine, which is not rebuilt here.

// Unity's UI components, kept as plain behaviours that hold their values; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
	}

	public class Button : Behaviour
	{
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}
}
