// Stands in for the Unity engine: sound, particles, lines and textures (state only; nothing is drawn or heard).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		[System.NonSerialized] bool playing;
		/// <summary>
		/// isPlaying stays true from Play until Stop, however long the clip is, while in Unity it
		/// turns false once a non-looping clip has finished.
		/// </summary>
		public bool isPlaying => playing && clip != null;
		public void Play() => playing = true;
		public void Stop() => playing = false;
		// The last one-shot played, what a listener would have heard.
		[System.NonSerialized] public AudioClip lastOneShot;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => lastOneShot = clip;
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Pause() { }
		public void Clear() { }
	}

	public class LineRenderer : Component
	{
		public List<Vector3> positions = new List<Vector3>();
		public int positionCount
		{
			get => positions.Count;
			set { while (positions.Count < value) positions.Add(Vector3.zero); positions.RemoveRange(value, positions.Count - value); }
		}
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}

	public class Texture : Object { }

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
}
