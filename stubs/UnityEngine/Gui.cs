// Stand-in for the Unity engine: GUI, which records each draw for the host to print, and the
// plain holders for art, cameras and sound. Nothing is rendered and no sound is played: there is
// no screen or sound device here.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>One label or texture drawn this frame, with the matrix in force.</summary>
		public class Draw
		{
			public Matrix4x4 matrix;
			public Rect rect;
			public string text;
			public GUIStyle style;
			public Texture texture;
		}

		/// <summary>Host side: the draws of the last frame's OnGUI, in order.</summary>
		public static readonly List<Draw> draws = new List<Draw>();

		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void Label(Rect thePosition, string theText, GUIStyle theStyle)
		{
			draws.Add(new Draw { matrix = matrix, rect = thePosition, text = theText, style = theStyle });
		}

		public static void DrawTexture(Rect thePosition, Texture theTexture)
		{
			draws.Add(new Draw { matrix = matrix, rect = thePosition, texture = theTexture });
		}
	}

	/// <summary>Only its name; nothing is drawn.</summary>
	public class GUIStyle
	{
		public string name = string.Empty;
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(string theName) { name = theName; }
	}

	public class TextAsset : Object
	{
		public string text;

		public TextAsset(string theText) { text = theText; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		/// <summary>The viewport, 0 to 1 of the screen.</summary>
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (var aComponent in Engine.LiveComponents()) {
					var aCamera = aComponent as Camera;
					if (aCamera != null && aCamera.enabled && aCamera.gameObject.tag == "MainCamera") return aCamera;
				}
				return null;
			}
		}
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds.</summary>
		public float length;
	}

	/// <summary>Keeps its settings and whether it plays; no sound is made.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip theClip, float theVolume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}
}
