// Part of the plain stand-in for the Unity engine, which is not rebuilt here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Seconds of sound; nothing is decoded or played.
		public float length { get; private set; }

		// Reads only the RIFF header of a PCM .wav: length is the data bytes over the bytes a second.
		internal static AudioClip FromWav(string file, string name)
		{
			int channels = 1, sampleRate = 0, bitsPerSample = 8;
			long dataBytes = 0;
			using (var reader = new BinaryReader(File.OpenRead(file)))
			{
				reader.ReadBytes(12);	// "RIFF", size, "WAVE"
				while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
				{
					string id = new string(reader.ReadChars(4));
					uint size = reader.ReadUInt32();
					long next = reader.BaseStream.Position + size + (size & 1);
					if (id == "fmt ")
					{
						reader.ReadUInt16();	// format
						channels = reader.ReadUInt16();
						sampleRate = reader.ReadInt32();
						reader.ReadInt32();	// byte rate
						reader.ReadUInt16();	// block align
						bitsPerSample = reader.ReadUInt16();
					}
					else if (id == "data")
					{
						dataBytes = size;
					}
					reader.BaseStream.Position = Math.Min(next, reader.BaseStream.Length);
				}
			}
			var clip = new AudioClip();
			clip.name = name;
			long bytesPerSecond = (long)sampleRate * channels * Math.Max(1, bitsPerSample / 8);
			clip.length = bytesPerSecond > 0 ? (float)dataBytes / bytesPerSecond : 0f;
			return clip;
		}
	}

	// Records what plays instead of making sound.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		// How many times Play started this source.
		public int timesPlayed;

		// Every clip any source started, in order, for the host to read; Reset clears it.
		static readonly List<AudioClip> played = new List<AudioClip>();
		public static IReadOnlyList<AudioClip> clipsPlayed { get { return played; } }
		internal static void Reset() { played.Clear(); }

		bool playing;
		float startTime;

		// True from Play until Stop; a clip that does not loop also ends once its length of game
		// time has passed. Without a clip nothing plays.
		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null) return false;
				if (!loop && Time.time - startTime >= clip.length) playing = false;
				return playing;
			}
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
			timesPlayed++;
			played.Add(clip);
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
