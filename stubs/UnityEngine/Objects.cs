// Unity stand-in: the object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour), cloning by Instantiate, destruction at the end of the frame and coroutines.
// Plain own code written from what the game's scripts call, not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed, destroyQueued;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}
		public static void Destroy(Object o) { if (o != null) { o.destroyQueued = true; Host.destroyQueue.Add(o); } }
		public static void DestroyImmediate(Object o) { if (o != null) Host.DestroyNow(o); }
		public static void print(object message) { Debug.Log(message); }
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Host.SceneObjects.SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true, isAsset;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (register) Host.sceneObjects.Add(this);
		}

		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy { get { return activeSelf_ && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			// Turning an object off calls no OnDisable here; Unity calls OnDisable on each enabled
			// behaviour of the hierarchy that goes inactive.
			if (value == activeSelf_) return;
			activeSelf_ = value;
			if (value && !isAsset) Host.WakeHierarchy(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			Serialization.FillDefaults(c);
			components.Add(c);
			var b = c as MonoBehaviour;
			if (b != null && !isAsset) { Host.behaviours.Add(b); if (!Host.building && activeInHierarchy) Host.Wake(b); }
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		// Sends a message by name to every behaviour of this object (iTween's "oncomplete").
		public void SendMessage(string method)
		{
			// A name that no method receives is skipped silently; under Unity's default
			// SendMessage options, Unity logs an error when nothing receives the message.
			foreach (var b in components.OfType<MonoBehaviour>().ToArray()) if (!b.destroyed) Host.Call(b, method);
		}

		public static GameObject Find(string name)
		{
			// Compares whole names only; Unity also accepts a path such as parent/child.
			return Host.SceneObjects.FirstOrDefault(g => g.name == name);
		}
		/// <summary>
		/// A tag that no object carries gives null here, even when the tag is not defined; Unity
		/// throws for a tag that is not defined in the project.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return Host.SceneObjects.FirstOrDefault(g => g.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parent_;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parent_; }
			set
			{
				Vector3 world = position;
				if (parent_ != null) parent_.children.Remove(this);
				parent_ = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}
		// A child turns with its parent about z; the parents' scale is not applied.
		public Vector3 position
		{
			get { return parent_ == null ? localPosition : parent_.position + Turn(localPosition, parent_.eulerAngles.z); }
			set { localPosition = parent_ == null ? value : Turn(value - parent_.position, -parent_.eulerAngles.z); }
		}
		public Quaternion rotation
		{
			get { return parent_ == null ? localRotation : Quaternion.Euler(0, 0, parent_.eulerAngles.z + localRotation.eulerAngles.z); }
			set { localRotation = parent_ == null ? value : Quaternion.Euler(0, 0, value.eulerAngles.z - parent_.eulerAngles.z); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		static Vector3 Turn(Vector3 v, float degrees)
		{
			double a = degrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}
		public Vector3 up
		{
			get { float a = eulerAngles.z * Mathf.Deg2Rad; return new Vector3(-(float)Math.Sin(a), (float)Math.Cos(a), 0); }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// Looks only at direct children, by whole name; Unity's Find also follows a path through
		/// grandchildren, such as a/b.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => !c.destroyed && c.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;
		public bool enabled
		{
			get { return enabled_; }
			set
			{
				// Setting false calls no OnDisable here; Unity calls OnDisable when an active
				// behaviour is disabled.
				if (enabled_ == value) return;
				enabled_ = value;
				var b = this as MonoBehaviour;
				if (value && b != null && b.awoken && gameObject.activeInHierarchy) Host.Call(b, "OnEnable");
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string methodName;
		internal object waitingFor;
		internal float resumeTime;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Host.FindMethod(GetType(), methodName);
			return Run((IEnumerator)m.Invoke(this, null), methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var c in coroutines) if (c.methodName == methodName) c.done = true;
		}
		Coroutine Run(IEnumerator routine, string methodName)
		{
			var c = new Coroutine { routine = routine, methodName = methodName };
			coroutines.Add(c);
			Host.Step(c);
			return c;
		}
	}

	// What Unity's serializer does to a component's public fields before the scene or a script sets them.
	static class Serialization
	{
		public static void FillDefaults(Component c)
		{
			foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsInitOnly || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t));
			}
		}
	}

	// Instantiate: copies a whole hierarchy, every component and field (arrays and lists as copies of their own); references inside point at the copies.
	static class Cloner
	{
		public static Object Clone(Object original, Action<Transform> place)
		{
			var map = new Dictionary<Object, Object>();
			GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
			bool saved = Host.building;
			Host.building = true;
			GameObject root = Copy(srcRoot, null, map);
			root.name = srcRoot.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			if (place != null) place(root.transform);
			Host.building = saved;
			if (!saved) Host.WakeHierarchy(root);
			return map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeSelf_ = src.activeSelf_;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) { go.transform.parent = parent; go.transform.localPosition = src.transform.localPosition; }
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
				var b = n as MonoBehaviour;
				if (b != null) { b.coroutines = new List<Coroutine>(); Host.behaviours.Add(b); }
			}
			foreach (var child in src.transform.children.ToList()) if (!child.destroyed) Copy(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			// Copies every field, including private and unserialized ones; Unity's Instantiate
			// copies only serialized fields and leaves the rest at their initial values.
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					f.SetValue(dst, Remap(f.GetValue(src), map));
			var bs = src as Behaviour;
			if (bs != null) ((Behaviour)dst).enabled = bs.enabled;
		}

		/// <summary>
		/// Any other reference, such as an instance of a [Serializable] class, is shared with the
		/// original here; Unity gives the copy its own instance.
		/// </summary>
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			var o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			var a = v as Array;
			if (a != null && !a.GetType().GetElementType().IsValueType)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			var l = v as IList;
			if (l != null && a == null)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) n.Add(Remap(x, map));
				return n;
			}
			return v;
		}
	}
}
