// Stand-in for the Unity engine's media, kept as state only: no sound is heard and nothing is
// drawn. Sources remember what plays; clips are blank placeholders with a name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
	public class AnimationClip : Object { public AnimationClip(string name) { this.name = name; } }

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, ignoreListenerPause;
		public AudioClip lastOneShot;
		public float lastOneShotVolume;
		public static AudioClip lastClipAtPoint;

		// Heard only with a clip, and not while the listener is paused unless it ignores that.
		public bool isPlaying { get { return playing && clip != null && (!AudioListener.pause || ignoreListenerPause); } }
		/// <summary>
		/// Playing never ends by itself here, loop or not; in Unity isPlaying turns false when a
		/// non-looping clip finishes.
		/// </summary>
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; lastOneShotVolume = volumeScale; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { lastClipAtPoint = clip; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
	}

	public class Animation : Behaviour
	{
		public string playing;
		public void CrossFade(string animation) { playing = animation; }
		/// <summary>
		/// Stays true until another CrossFade; Unity's turns false when a non-looping clip ends.
		/// </summary>
		public bool IsPlaying(string name) { return playing == name; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public float spotAngle = 30;
	}

	public class ParticleSystem : Component { public float emissionRate; }

	public class Material : Object
	{
		public Vector2 textureOffset;
		public Material(string name) { this.name = name; }
		public bool SetPass(int pass) { return true; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffset = offset; }
	}

	// Draws nothing: there is no renderer.
	public static class GL
	{
		public const int LINES = 1, QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void TexCoord2(float x, float y) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Vertex(Vector3 v) { }
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor, ambientLight;
		public static FogMode fogMode;
		public static float fogStartDistance, fogEndDistance;
	}

	public static class QualitySettings
	{
		public static int level;
		public static void SetQualityLevel(int index) { level = index; }
	}
}
