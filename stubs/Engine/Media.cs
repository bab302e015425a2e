// Stands in for the Unity engine: sound, particles, lines and textures (state only; nothing is drawn or heard).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop;
		public float volume = 1;
		[System.NonSerialized] bool playing;
		public bool isPlaying => playing && clip != null;
		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		public void Clear() { }
		// The last one-shot played, what a listener would have heard.
		[System.NonSerialized] public AudioClip lastOneShot;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => lastOneShot = clip;
	}

	public class ParticleSystem : Component
	{
		[System.NonSerialized] bool playing;
		public bool isPlaying => playing;
		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		public void Clear() { }
	}

	public class LineRenderer : Component
	{
		public bool enabled = true;
		public float startWidth, endWidth;
		public Color startColor, endColor;
		public List<Vector3> positions = new List<Vector3>();
		public int positionCount
		{
			get => positions.Count;
			set { while (positions.Count < value) positions.Add(Vector3.zero); positions.RemoveRange(value, positions.Count - value); }
		}
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24, ARGB32, RGBA32 }

	public class Texture2D : Texture
	{
		public TextureFormat format;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
}
