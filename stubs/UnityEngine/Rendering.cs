// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
using System.Collections.Generic;

namespace UnityEngine
{
	// Keeps what a renderer would be asked to show; nothing is drawn.
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		// The host says whether a camera would see this; isVisible also needs it enabled.
		public bool inCameraView = true;
		public bool isVisible { get { return enabled && inCameraView; } }

		// As in Unity, material is this renderer's own: a copy made by Instantiate gets its own.
		public Material material = new Material();

		internal override Component Copy()
		{
			var copy = (Renderer)base.Copy();
			copy.material = new Material { name = material.name, color = material.color };
			return copy;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	// Records whether it plays; no particles exist.
	public class ParticleSystem : Component
	{
		// A system that does not loop stops by itself after duration seconds of game time.
		public bool loop = true;
		public float duration = 5f;

		// How many times Play and Clear were called on this system.
		public int timesPlayed;
		public int timesCleared;

		bool playing;
		float startTime;

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && Time.time - startTime >= duration) playing = false;
				return playing;
			}
		}

		// As in Unity, the child systems follow unless withChildren is false.
		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.playing = true;
				system.startTime = Time.time;
				system.timesPlayed++;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system.playing = false;
		}

		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system.timesCleared++;
		}

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren) return new[] { this };
			var systems = new List<ParticleSystem> { this };
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
				if (system != this) systems.Add(system);
			return systems;
		}
	}
}
