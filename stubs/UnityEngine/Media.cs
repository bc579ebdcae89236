// Stand-in for Unity's display and sound state (no renderer or sound device here): RenderSettings, Renderer, Material, TextMesh, AudioClip, AudioSource, ExecuteInEditModeAttribute.
using System;

namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Color ambientLight = new Color(1f, 1f, 1f, 1f);
	}

	public class Material
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1f;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	// Keeps the play position against game time: isPlaying until the clip's length has played.
	public class AudioSource : Behaviour
	{
		AudioClip _clip;
		float _volume = 1f;
		float played;
		float since = -1f;

		public AudioClip clip
		{
			get { return _clip; }
			set
			{
				Stop();
				_clip = value;
			}
		}

		public float volume
		{
			get { return _volume; }
			set { _volume = Math.Clamp(value, 0f, 1f); }
		}

		float Elapsed { get { return played + (since >= 0f ? Time.time - since : 0f); } }
		bool Finished { get { return _clip == null || Elapsed >= _clip.length; } }

		// Seconds played; 0 when stopped or finished.
		public float time { get { return Finished ? 0f : Elapsed; } }

		public bool isPlaying { get { return since >= 0f && !Finished; } }

		// Resumes a paused clip, else plays it from the start.
		public void Play()
		{
			if (since >= 0f || Finished)
			{
				played = 0f;
			}
			since = Time.time;
		}

		public void Pause()
		{
			played = Elapsed;
			since = -1f;
		}

		public void Stop()
		{
			played = 0f;
			since = -1f;
		}

		// No sound device: a one-shot leaves the source as it is.
		public void PlayOneShot(AudioClip clip) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditModeAttribute : Attribute
	{
	}
}
