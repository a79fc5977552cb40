// A stand-in for the Unity engine: objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		internal virtual bool gone => destroyed;

		public static implicit operator bool(Object o) => (object)o != null && !o.gone;
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override string ToString() => name;

		/// <summary>
		/// Destruction here is immediate: the object reads as null and GetComponent skips it at
		/// once. Unity's Destroy takes effect only at the end of the current frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o) return;
			if (o is GameObject go) go.Destroy();
			else if (o is Component c) c.Remove();
			else o.destroyed = true;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var go = original as GameObject ?? ((Component)original).gameObject;
			var copy = go.Clone(null, new Dictionary<Object, Object>());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Register(copy);
			return original is GameObject ? copy : copy.GetComponent(original.GetType());
		}
		internal Object Copy() => (Object)MemberwiseClone();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.scene.Add(this);
			foreach (var t in types) AddComponent(t);
		}
		GameObject(string name, Transform t)
		{
			this.name = name;
			transform = t;
		}

		public bool activeInHierarchy => activeSelf && !gone && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			var tree = transform.Tree().Select(t => t.gameObject).ToList();
			var was = tree.Select(g => g.activeInHierarchy).ToList();
			activeSelf = value;
			if (Engine.building) return;
			for (int i = 0; i < tree.Count; i++)
				if (was[i] != tree[i].activeInHierarchy)
					foreach (var b in tree[i].Behaviours())
						if (value) b.Wake(); else b.Sleep();
		}

		internal List<MonoBehaviour> Behaviours() => components.OfType<MonoBehaviour>().ToList();

		public Component AddComponent(Type type)
		{
			if (type == typeof(Rigidbody) && GetComponent(type))
			{
				Debug.LogError("Can't add component 'Rigidbody' to " + name + " because it already exists");
				return null;
			}
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && !Engine.building && activeInHierarchy) b.Wake();
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponentInChildren(Type type) =>
			transform.Tree().Where(t => t.gameObject.activeInHierarchy).Select(t => t.gameObject.GetComponent(type)).FirstOrDefault(c => c != null);

		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();

		public void SendMessage(string method) => SendMessage(method, null);
		public void SendMessage(string method, object value)
		{
			foreach (var b in Behaviours()) b.Call(method, value);
		}
		public void BroadcastMessage(string method) => BroadcastMessage(method, null);
		public void BroadcastMessage(string method, object value)
		{
			foreach (var t in transform.Tree().ToList())
				if (t.gameObject.activeInHierarchy) t.gameObject.SendMessage(method, value);
		}

		/// <summary>
		/// Matches only the exact name, while Unity's Find also accepts a slash-separated hierarchy
		/// path.
		/// </summary>
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

		internal void Destroy()
		{
			if (activeInHierarchy) SetActive(false);
			foreach (var t in transform.Tree().ToList()) { t.gameObject.destroyed = true; Engine.scene.Remove(t.gameObject); }
			transform.parent = null;
		}

		internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
		{
			var t = (Transform)transform.Copy();
			t.children = new List<Transform>();
			t.parentT = parent;
			parent?.children.Add(t);
			var copy = new GameObject(name + (parent == null ? "(Clone)" : ""), t) { tag = tag, layer = layer, activeSelf = activeSelf };
			t.gameObject = copy;
			map[this] = copy;
			map[transform] = t;
			copy.components.Add(t);
			foreach (var c in components.Where(c => c != transform))
			{
				var cc = (Component)c.Copy();
				cc.gameObject = copy;
				if (cc is MonoBehaviour b) b.Reset();
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in transform.children) child.gameObject.Clone(t, map);
			if (parent == null)
				foreach (var b in t.Tree().SelectMany(x => x.gameObject.Behaviours())) b.Remap(map);
			return copy;
		}
		internal IEnumerable<GameObject> Tree() => transform.Tree().Select(t => t.gameObject);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool gone => destroyed || !gameObject;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;
		public Camera camera => gameObject.camera;
		public GUIText guiText => gameObject.guiText;
		public GUITexture guiTexture => gameObject.guiTexture;
		public ParticleSystem particleSystem => gameObject.particleSystem;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public Animation animation => gameObject.animation;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
		public void SendMessage(string method) => gameObject.SendMessage(method);
		public void SendMessage(string method, object value) => gameObject.SendMessage(method, value);
		public void BroadcastMessage(string method) => gameObject.BroadcastMessage(method);
		public void BroadcastMessage(string method, object value) => gameObject.BroadcastMessage(method, value);
		internal virtual void Remove()
		{
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour b && gameObject.activeInHierarchy && b.awake)
					if (value) b.Call("OnEnable"); else b.Call("OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;
		List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal void Reset()
		{
			awake = started = false;
			routines = new List<Coroutine>();
		}
		internal void Wake()
		{
			if (!awake) { awake = true; Call("Awake"); }
			if (enabled && gameObject.activeInHierarchy) Call("OnEnable");
		}
		internal void Sleep()
		{
			if (enabled) Call("OnDisable");
			StopAllCoroutines();
		}
		internal void Remap(Dictionary<Object, Object> map)
		{
			for (var t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(this) is Object o && map.TryGetValue(o, out var m)) f.SetValue(this, m);
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		internal void Call(string name, object value = null)
		{
			var m = Find(GetType(), name);
			if (m == null) return;
			var p = m.GetParameters();
			object result;
			try { result = m.Invoke(this, p.Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return; }
			if (result is IEnumerator routine) StartCoroutine(routine);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(routine, Engine.frame);
			routines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines()
		{
			foreach (var c in routines) c.done = true;
			routines.Clear();
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var c in routines.Where(c => c.name == methodName)) c.done = true;
		}
		internal void StepCoroutines()
		{
			foreach (var c in routines.ToList())
				if (!c.done && c.Ready()) c.Step();
			routines.RemoveAll(c => c.done);
		}
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		internal Vector3 pos, scale = Vector3.one;
		internal Quaternion rot = Quaternion.identity;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => pos; set => pos = value; }
		public Quaternion localRotation { get => rot; set => rot = value; }
		public Vector3 localScale { get => scale; set => scale = value; }
		public Vector3 localEulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale);
		public Vector3 position
		{
			get => parentT == null ? pos : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, pos);
			set
			{
				if (parentT == null) { pos = value; return; }
				Vector3 l = Quaternion.Inverse(parentT.rotation) * (value - parentT.position), s = parentT.lossyScale;
				pos = new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
			}
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Quaternion rotation
		{
			get => parentT == null ? rot : parentT.rotation * rot;
			set => rot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		public Transform parent
		{
			get => parentT;
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				scale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		public Transform root => parentT == null ? this : parentT.root;
		/// <summary>
		/// Looks only at direct children with that exact name. Unity's Transform.Find also follows
		/// slash-separated paths.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
		public Transform FindChild(string name) => Find(name);

		public void Translate(Vector3 v) => Translate(v, Space.Self);
		public void Translate(Vector3 v, Space space) => position += space == Space.Self ? rotation * v : v;
		public void Rotate(Vector3 eulers) => rot = rot * Quaternion.Euler(eulers);

		internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));
		/// <summary>
		/// Destroying a Transform does nothing here, while Unity refuses it and logs an error.
		/// </summary>
		internal override void Remove() { }
	}

	public enum Space { World, Self }
}
