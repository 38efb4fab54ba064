using System;
using System.Reflection;
using UnityEngine;

// Small helpers that make scene objects and prefabs the way the Unity editor's scenes held them.
static class Make
{
	// An empty object under a parent, at a local position, with a size (its localScale).
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, float w = 1, float h = 1)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = new Vector3(w, h, 1);
		return go;
	}

	// An Orthello sprite (with its renderer) on a new object.
	public static T Sprite<T>(string name, Transform parent = null, float x = 0, float y = 0, float w = 50, float h = 50, float z = 0) where T : OTSprite
	{
		var go = Obj(name, parent, x, y, z, w, h);
		go.AddComponent<MeshRenderer>();
		var sprite = go.AddComponent<T>();
		sprite.depth = (int)z;
		return sprite;
	}
	public static OTSprite Sprite(string name, Transform parent = null, float x = 0, float y = 0, float w = 50, float h = 50, float z = 0)
	{
		return Sprite<OTSprite>(name, parent, x, y, w, h, z);
	}

	public static T Col<T>(GameObject go, string tag = null, bool trigger = false) where T : Collider
	{
		var c = go.AddComponent<T>();
		c.isTrigger = trigger;
		if (tag != null) go.tag = tag;
		return c;
	}
	public static BoxCollider Col(GameObject go, string tag = null, bool trigger = false) { return Col<BoxCollider>(go, tag, trigger); }

	// Adds a script and fills its empty references the way the scene wired them: its own sprite for
	// otThis, a child sprite, sound source, particle system, transform or material for the others.
	public static T Script<T>(GameObject go) where T : MonoBehaviour
	{
		var b = go.AddComponent<T>();
		foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(b) != null || f.DeclaringType.Assembly != typeof(T).Assembly) continue;
			Type t = f.FieldType;
			if (typeof(OTObject).IsAssignableFrom(t))
			{
				Component own = go.GetComponent(t);
				bool self = f.Name == "otThis" || f.Name == "OTThis" || f.Name == "otActor" || f.Name == "otBtn";
				if (self && own == null) { if (go.renderer == null) go.AddComponent<MeshRenderer>(); own = go.AddComponent(t == typeof(OTObject) ? typeof(OTSprite) : t); }
				if (!self) { own = Obj(f.Name, go.transform, 0, 0, 0, 50, 50).AddComponent(t == typeof(OTObject) ? typeof(OTSprite) : t); own.gameObject.AddComponent<MeshRenderer>(); }
				f.SetValue(b, own);
			}
			else if (t == typeof(AudioSource)) f.SetValue(b, go.AddComponent<AudioSource>());
			else if (t == typeof(ParticleSystem)) f.SetValue(b, Obj(f.Name, go.transform).AddComponent<ParticleSystem>());
			else if (t == typeof(Transform)) f.SetValue(b, Obj(f.Name, go.transform).transform);
			else if (t == typeof(Material)) f.SetValue(b, new Material());
		}
		return b;
	}

	// A sprite object carrying a script, its references filled.
	public static T Thing<T>(string name, Transform parent = null, float x = 0, float y = 0, float w = 50, float h = 50, float z = 0) where T : MonoBehaviour
	{
		return Script<T>(Sprite(name, parent, x, y, w, h, z).gameObject);
	}

	// Registers a prefab for Resources.Load under its path; it is named after the path's last part.
	public static GameObject Prefab(string path, GameObject go)
	{
		go.name = path.Substring(path.LastIndexOf('/') + 1);
		Host.RegisterResource(path, Host.MakeAsset(go));
		return go;
	}
}
