// Unity stand-in: camera, renderers, sound, particles, immediate-mode GUI, and the Social and
// Android bridges. They keep their state and draw or play nothing. Plain own code, not Unity's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }
	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		// Seen by the camera: enabled and inside the screen's rectangle.
		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy || Camera.mainCamera == null) return false;
				Vector3 p = Camera.mainCamera.WorldToScreenPoint(transform.position);
				Vector3 s = transform.localScale;
				return p.x + Math.Abs(s.x) / 2 >= 0 && p.x - Math.Abs(s.x) / 2 <= Screen.width && p.y + Math.Abs(s.y) / 2 >= 0 && p.y - Math.Abs(s.y) / 2 <= Screen.height;
			}
		}
	}
	public class MeshRenderer : Renderer { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		/// <summary>
		/// Unity starts playback only after delay seconds; this stub marks it playing at once and
		/// ignores delay.
		/// </summary>
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Unity advances the system by t seconds; this stub's body is empty.
		/// </summary>
		public void Simulate(float t, bool withChildren) { }
	}

	// An orthographic camera: one world unit a screen pixel, the screen's centre at the camera's position.
	public class Camera : Behaviour
	{
		public static Camera mainCamera
		{
			// Unity's main camera must be tagged MainCamera; here the first enabled camera is
			// taken and the tag is ignored.
			get { return Host.SceneObjects.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 w = ScreenToWorldPoint(p);
			return new Ray(new Vector3(w.x, w.y, transform.position.z), Vector3.forward);
		}
	}

	[Serializable]
	public class GUIStyle
	{
		public Font font;
		public int fontSize = 20;
		public Vector2 CalcSize(GUIContent content) { return new Vector2(content.text.Length * fontSize * 0.5f, fontSize * 1.2f); }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text ?? ""; }
	}

	// Immediate-mode GUI: a Button or Toggle reacts when button 0 went down inside its Rect this frame;
	// a text field returns its text or what the user typed while it had focus. Draws nothing.
	public static class GUI
	{
		static Rect? focus;
		static bool replaceOnType;
		static bool clickUsed;

		internal static void BeginFrame() { clickUsed = false; }
		static bool Clicked(Rect r)
		{
			if (clickUsed || !Input.GetMouseButtonDown(0)) return false;
			bool inside = r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
			if (inside) clickUsed = true;
			return inside;
		}
		public static bool Button(Rect r, string text) { return Clicked(r); }
		public static bool Toggle(Rect r, bool value, string text) { return Clicked(r) ? !value : value; }
		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static string TextField(Rect r, string text) { return TextArea(r, text); }
		public static string TextArea(Rect r, string text)
		{
			if (Clicked(r)) { focus = r; replaceOnType = true; }
			if (!focus.Equals(r) || Input.typed.Length == 0) return text;
			string result = (replaceOnType ? "" : text) + Input.typed;
			Input.typed = "";
			replaceOnType = false;
			return result;
		}
	}

	// A sign-in and achievement service, plain: it records what it is asked and answers yes, unless a test has it refuse.
	public static class Social
	{
		public static readonly List<KeyValuePair<string, double>> reports = new List<KeyValuePair<string, double>>();
		public static int achievementsUIShown;
		public static bool acceptsReports = true;
		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			reports.Add(new KeyValuePair<string, double>(id, progress));
			Debug.Log("Social.ReportProgress " + id + " " + progress);
			if (callback != null) callback(acceptsReports);
		}
		public static void ShowAchievementsUI() { achievementsUIShown++; Debug.Log("Social.ShowAchievementsUI"); }
	}

	// The Android bridge, plain: it records the Java class it was made for.
	public class AndroidJavaObject
	{
		public static readonly List<string> created = new List<string>();
		public AndroidJavaObject(string className, params object[] args) { created.Add(className); Debug.Log("AndroidJavaObject " + className); }
	}
}
