// Orthello 2D replacement: a small working stand-in for the Orthello framework, written from what
// the game's scripts call. Sprites are components over the object's transform (position, size as
// localScale, rotation about z, depth as z); atlases are named frame lists the host gives; OTTween
// really runs its values along an easing each frame. Own code, not the framework's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class OT
{
	static readonly Dictionary<string, GameObject> prototypes = new Dictionary<string, GameObject>();
	static OTView view_;
	/// <summary>
	/// Nothing reads this flag here, while Orthello uses it to turn object pooling on.
	/// </summary>
	public static bool objectPooling;

	// The view over the scene's camera.
	public static OTView view { get { if (view_ == null || view_.camera == null) view_ = new OTView(); return view_; } }

	// Host side: registers the prototype that CreateObject(name) copies.
	public static void RegisterPrototype(string name, GameObject prototype) { prototypes[name] = Host.MakeAsset(prototype); }
	/// <summary>
	/// Does nothing here, while Orthello pre-creates that many pooled copies of the prototype.
	/// </summary>
	public static void PreFabricate(string name, int count) { }
	public static GameObject CreateObject(string name)
	{
		GameObject proto;
		if (!prototypes.TryGetValue(name, out proto)) return null;
		var go = (GameObject)UnityEngine.Object.Instantiate(proto);
		go.name = name;
		return go;
	}
	public static OTContainer ContainerByName(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<OTContainer>().FirstOrDefault(c => c.name == name);
	}
}

public class OTView
{
	public Camera camera = Camera.mainCamera;
	/// <summary>
	/// A plain field here that never touches the camera, while Orthello's view zoom changes what
	/// the camera shows.
	/// </summary>
	public float zoom;
	public Vector2 position
	{
		get { return camera.transform.position; }
		set { camera.transform.position = new Vector3(value.x, value.y, camera.transform.position.z); }
	}
	public float rotation
	{
		get { return camera.transform.eulerAngles.z; }
		set { camera.transform.eulerAngles = new Vector3(0, 0, value); }
	}
	public Vector2 mouseWorldPosition { get { return camera.ScreenToWorldPoint(Input.mousePosition); } }
}

public static class OTCameraExtensions
{
	public static float GetScreenHeight(this Camera camera) { return Screen.height; }
}

public class OTObject : MonoBehaviour
{
	public enum Pivot { Center, Top, Bottom, Left, Right, TopLeft, TopRight, BottomLeft, BottomRight }
	public enum Physics { NoPhysics, Trigger, RigidBody, StaticRigidBody, Custom }
	public delegate void GameObjectDelegate(OTObject owner);

	public GameObjectDelegate onMouseEnterOT, onMouseExitOT;
	public Pivot pivot;
	public Physics _physics;
	public bool flipHorizontal;
	public float collisionDepth;
	public Texture2D image;
	public Texture texture;
	float alpha_ = 1;
	bool visible_ = true, mouseOver;

	// Position and rotation are the transform's local ones, as in Orthello; the depth (z) is the object's own and stays.
	// A position given to the sprite is kept with it, so a copy made elsewhere (Instantiate at a point) takes its place when it starts.
	Vector2 placedAt;
	bool placed;
	public Vector2 position
	{
		get { return transform.localPosition; }
		set { placedAt = value; placed = true; transform.localPosition = new Vector3(value.x, value.y, float.IsNaN(depth_) ? transform.localPosition.z : depth_); }
	}
	public Vector2 _position { get { return position; } set { position = value; } }
	public Vector2 size { get { return transform.localScale; } set { transform.localScale = new Vector3(value.x, value.y, transform.localScale.z); } }
	public Vector2 _size { get { return size; } set { size = value; } }
	public float rotation { get { return transform.localRotation.eulerAngles.z; } set { transform.localRotation = Quaternion.Euler(0, 0, value); } }
	public float _rotation { get { return rotation; } set { rotation = value; } }
	float depth_ = float.NaN;
	public int depth
	{
		get { return Mathf.RoundToInt(float.IsNaN(depth_) ? transform.localPosition.z : depth_); }
		set { depth_ = value; transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, value); }
	}
	public float alpha
	{
		get { return alpha_; }
		set { alpha_ = value; if (renderer != null) { Color c = renderer.material.color; c.a = value; renderer.material.color = c; } }
	}
	public bool visible
	{
		get { return renderer != null ? renderer.enabled : visible_; }
		set { visible_ = value; if (renderer != null) renderer.enabled = value; }
	}
	// Outside the view's screen.
	public bool outOfView { get { return renderer == null ? !visible_ : !renderer.isVisible; } }

	public void Reset() { }
	public void RotateTowards(Vector2 target)
	{
		Vector2 d = target - position;
		rotation = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
	}

	void Start()
	{
		if (placed) position = placedAt;
	}

	void Update()
	{
		if (!float.IsNaN(depth_) && transform.localPosition.z != depth_) depth = depth;
		if (onMouseEnterOT == null && onMouseExitOT == null) return;
		Collider c = collider;
		bool over = c != null && c.enabled && c.bounds.Contains2D(OT.view.mouseWorldPosition);
		if (over != mouseOver)
		{
			mouseOver = over;
			var d = over ? onMouseEnterOT : onMouseExitOT;
			if (d != null) d(this);
		}
	}
}

public class OTSprite : OTObject
{
	public OTContainer spriteContainer;
	public int frameIndex;
	string frameName_;
	public string frameName
	{
		get { return spriteContainer != null && frameIndex >= 0 && frameIndex < spriteContainer.frames.Length ? spriteContainer.frames[frameIndex] : frameName_; }
		set { frameName_ = value; if (spriteContainer != null) frameIndex = spriteContainer.GetFrameIndex(value); }
	}
}

// An animation lasts a fixed time and ends by itself.
public class OTAnimatingSprite : OTSprite
{
	public const float animationLength = 0.5f;
	public string animationFrameset = "";
	public int _frameIndex { get { return frameIndex; } }
	float playingUntil = -1;
	public bool isPlaying { get { return Time.time < playingUntil; } }
	/// <summary>
	/// Ignores the animation name and changes no frames: it only makes isPlaying true for half a
	/// second, while Orthello runs the named frameset's frames.
	/// </summary>
	public void Play(string animation) { playingUntil = Time.time + animationLength; }
	public void PlayOnce(string animation) { Play(animation); }
}

public class OTTextSprite : OTSprite
{
	/// <summary>
	/// Only stored here and never drawn, while Orthello's text sprite shows its text.
	/// </summary>
	public string text = "";
}

// An atlas: the named frames the host gives it.
public class OTContainer : MonoBehaviour
{
	public string[] frames = new string[0];
	/// <summary>
	/// Always true here, while Orthello's container is not ready until its texture and frames are
	/// loaded.
	/// </summary>
	public bool isReady { get { return true; } }
	public int GetFrameIndex(string frameName) { return Array.IndexOf(frames, frameName); }
}

public class OTEase
{
	internal readonly Func<float, float> curve;
	public OTEase(Func<float, float> curve) { this.curve = curve; }
}

public static class OTEasing
{
	static float Bounce(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
	}
	static float Elastic(float t) { return t <= 0 || t >= 1 ? t : Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * (2 * Mathf.PI) / 0.3f) + 1; }
	public static readonly OTEase Linear = new OTEase(t => t);
	public static readonly OTEase QuadOut = new OTEase(t => -t * (t - 2));
	public static readonly OTEase ExpoIn = new OTEase(t => t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1)));
	public static readonly OTEase ExpoOut = new OTEase(t => t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t));
	public static readonly OTEase ElasticOut = new OTEase(Elastic);
	public static readonly OTEase ElasticInOut = new OTEase(t => t < 0.5f ? (1 - Elastic(1 - 2 * t)) / 2 : (1 + Elastic(2 * t - 1)) / 2);
	public static readonly OTEase BounceOut = new OTEase(Bounce);
	public static readonly OTEase BounceInOut = new OTEase(t => t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2);
}

// Tweens float and Vector2 properties of an OT object or the view, by name, along an easing.
public class OTTween
{
	class Track { public PropertyInfo prop; public object from, to; public OTEase ease; }
	static readonly List<OTTween> running = new List<OTTween>();
	static OTTween()
	{
		Host.FrameEnd += () => { foreach (var t in running.ToArray()) t.Advance(); };
		Host.SceneUnloaded += () => running.Clear();
	}

	readonly object owner;
	readonly float duration;
	readonly OTEase easing;
	readonly List<Track> tracks = new List<Track>();
	float elapsed, wait;
	public bool isRunning { get; private set; }

	public OTTween(object owner, float duration, OTEase easing)
	{
		this.owner = owner; this.duration = duration; this.easing = easing;
		isRunning = true;
		running.Add(this);
	}

	public OTTween Tween(string property, object to) { return Tween(property, null, to, easing); }
	public OTTween Tween(string property, object to, OTEase ease) { return Tween(property, null, to, ease); }
	public OTTween Tween(string property, object from, object to) { return Tween(property, from, to, easing); }
	public OTTween Tween(string property, object from, object to, OTEase ease)
	{
		var prop = owner.GetType().GetProperty(property);
		var t = new Track { prop = prop, from = from ?? prop.GetValue(owner, null), to = to, ease = ease ?? easing };
		if (t.from is int || t.from is double) t.from = Convert.ToSingle(t.from);
		if (t.to is int || t.to is double) t.to = Convert.ToSingle(t.to);
		tracks.Add(t);
		if (from != null) Apply(t, 0);
		return this;
	}
	public OTTween Wait(float seconds) { wait = seconds; return this; }
	public void Stop() { isRunning = false; running.Remove(this); }

	void Apply(Track t, float k)
	{
		// Handles only float and Vector2 values, while Orthello's OTTween also runs colors.
		object v = t.from is Vector2 ? (object)((Vector2)t.from + ((Vector2)t.to - (Vector2)t.from) * k) : (float)t.from + ((float)t.to - (float)t.from) * k;
		t.prop.SetValue(owner, v, null);
	}

	void Advance()
	{
		var o = owner as UnityEngine.Object;
		if (o == null && owner is UnityEngine.Object) { Stop(); return; }
		if (wait > 0) { wait -= Time.deltaTime; return; }
		elapsed += Time.deltaTime;
		float p = duration <= 0 ? 1 : Mathf.Min(elapsed / duration, 1);
		foreach (var t in tracks) Apply(t, t.ease.curve(p));
		if (p >= 1) Stop();
	}
}
