// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int ids;
		int id = ++ids;
		internal bool dead;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }
		internal virtual bool alive => !dead;
		public int GetInstanceID() => id;

		// A destroyed object equals null and converts to false, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || !a.alive, bn = (object)b == null || !b.alive;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object b ? this == b : o == null && !alive;
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object o) { if (o) Engine.destroyed.Add(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}

		// Copies a GameObject tree: the root gets "(Clone)", components are new instances of the same
		// types with their public fields copied, and references into the tree point into the copy.
		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
			{
				if (!(pair.Key is Component c) || c is Transform) continue;
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					Type t = f.FieldType;
					if (!t.IsValueType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)) continue;
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object m)) v = m;
					f.SetValue(pair.Value, v);
				}
			}
			return original is GameObject ? copy : map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject o = new GameObject(src.name);
			o.tag = src.tag;
			o.active = src.active;
			o.transform.SetParent(parent);
			o.transform.localPosition = src.transform.localPosition;
			o.transform.localRotation = src.transform.localRotation;
			o.transform.localScale = src.transform.localScale;
			map[src] = o;
			map[src.transform] = o.transform;
			foreach (Component c in src.components.Skip(1))
				map[c] = o.Add((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform t in src.transform) Copy(t.gameObject, o.transform, map);
			return o;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, keep;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = Add(new Transform());
			Engine.roots.Add(this);
		}

		internal T Add<T>(T c) where T : Component
		{
			c.go = this;
			components.Add(c);
			return c;
		}

		public bool activeSelf => active;
		internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool f) { active = f; }
		public T AddComponent<T>() where T : Component, new() => Add(new T());
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		// Finds an active object by name, or by the end of its hierarchy path, as in "Canvas/btnStart/istart".
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject o in Engine.Objects())
			{
				Transform t = o.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0) return o;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		internal override bool alive => !dead && go.alive;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(IEnumerator routine) { Engine.routines.RemoveAll(r => r.it == routine); }
	}

	public class Coroutine
	{
		internal Behaviour owner;
		internal IEnumerator it;
		internal int wake;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent => parentT;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set
			{
				if (value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0) value = Quaternion.identity;
				localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
			}
		}

		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		Vector3 TransformPoint(Vector3 p) => position + rotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		// Keeps the world position and rotation, as Unity's SetParent does.
		public void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
			parentT = p;
			if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
			position = pos;
			rotation = rot;
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string n in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == n)) == null) return null;
			return t;
		}
		public Transform FindChild(string path) => Find(path);
	}
}
