// Stand-in for Unity (UnityEngine): cameras, textures, audio, animation, renderers and particles, written
// for this project. Nothing is drawn or heard: these keep the state that the game's scripts set and read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> cameras = new List<Camera>();
		internal static void Add(Camera c) { cameras.Add(c); }
		internal static void Reset() { cameras.Clear(); }
		public float fieldOfView = 60;
		public float depth;
		public RenderTexture targetTexture;
		public float[] layerCullDistances = new float[32];
		// The first enabled camera tagged MainCamera.
		public static Camera main { get { return cameras.FirstOrDefault(c => c && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")); } }
		public static Camera mainCamera { get { return main; } }
		// Enabled cameras in the order they were made.
		public static Camera[] allCameras
		{
			get
			{
				cameras.RemoveAll(c => !c);
				return cameras.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
			}
		}
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1 }

	public class Texture : Object
	{
		protected int w, h;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		// The size of a blank placeholder texture, for art that the project doesn't have.
		public const int PlaceholderSize = 64;
		Color[] pixels;
		public TextureFormat format = TextureFormat.ARGB32;
		public Texture2D(int width, int height) { w = width; h = height; pixels = Enumerable.Repeat(Color.white, width * height).ToArray(); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		// Points outside the texture are clamped to its edge.
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public RenderTextureFormat format = RenderTextureFormat.ARGB32;
		public RenderTexture(int width, int height, int depth) { w = width; h = height; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
	}

	public class AudioClip : Object
	{
		// The length of a blank placeholder clip, for sound that the project doesn't have.
		public float length = 1;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true, mute;
		public float pitch = 1, volume = 1, minDistance = 1, maxDistance = 500;
		bool playing;
		float startTime;
		// A clip that doesn't loop stops once its length has played at its pitch.
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || (Time.time - startTime) * Mathf.Abs(pitch) < clip.length); }
		}
		public void Play() { playing = true; startTime = Time.time; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, weight, length = 1;
		public WrapMode wrapMode;
		public bool enabled;
	}

	// Keeps what is playing; a clip that doesn't loop ends after its length.
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		string current;
		float startTime;
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name, wrapMode = wrapMode };
				return s;
			}
		}
		public bool isPlaying { get { return current != null && IsPlaying(current); } }
		public bool IsPlaying(string name)
		{
			if (current != name) return false;
			AnimationState s = this[name];
			WrapMode m = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
			return m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever || (Time.time - startTime) * s.speed < s.length;
		}
		public bool Play() { return Play(current ?? "Take 001"); }
		public bool Play(string name) { current = name; startTime = Time.time; this[name].enabled = true; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { current = null; }
		public void Stop(string name) { if (current == name) current = null; }
		public void Rewind() { startTime = Time.time; }
		public void Rewind(string name) { if (current == name) startTime = Time.time; }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}
}
