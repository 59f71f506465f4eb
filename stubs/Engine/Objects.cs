// Stand-in for the engine's object model (UnityEngine): objects, game objects, components,
// behaviours with their life cycle, coroutines and the transform hierarchy. It runs the game's own
// scripts the way the engine does, in plain C#, with no renderer behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string objName = string.Empty;

		public Object() { EngineHost.Register(this); }
		internal void Reregister() { id = ++nextId; destroyed = false; EngineHost.Register(this); }

		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;
		public override string ToString() => name;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => id;

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float delay)
		{
			if (obj) EngineHost.ScheduleDestroy(obj, Time.time + delay);
		}
		internal virtual void DestroyNow() => destroyed = true;

		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.transform.Root().gameObject.keep = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only game objects and components can be cloned here; any other object fails the
			// cast. Unity also instantiates assets such as materials.
			var go = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = go.CloneTree(map, null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.FixReferences(map);
			clone.name = go.name + "(Clone)";
			clone.ActivateTree();
			return map[original];
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type) =>
			EngineHost.AllObjects().Where(o => type.IsInstanceOfType(o) && (o is not Component c || c.gameObject.active)).ToArray();
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, asset;
		bool isActive = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			AddInternal(new Transform());
		}

		public Transform transform => (Transform)components[0];

		/// <summary>Each object keeps its own flag; a parent's flag does not switch its children.</summary>
		public bool active
		{
			get => isActive && !destroyed && !asset;
			set { if (isActive != value) SetActiveList(new[] { this }, value); }
		}

		public void SetActiveRecursively(bool state) => SetActiveList(transform.Tree().Select(t => t.gameObject).ToArray(), state);

		static void SetActiveList(GameObject[] objs, bool state)
		{
			var changed = objs.Where(o => o.isActive != state).ToList();
			foreach (var o in changed) o.isActive = state;
			foreach (var o in changed) o.ActivationChanged(state);
		}

		internal void ActivationChanged(bool state)
		{
			if (EngineHost.building || destroyed) return;
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
			{
				if (state) b.Wake();
				else { b.StopAllCoroutines(); if (b.awoken && b.enabled) b.Call("OnDisable"); }
			}
		}

		internal void ActivateTree()
		{
			foreach (var t in transform.Tree().ToList())
				if (t.gameObject.active) t.gameObject.ActivationChanged(true);
		}

		internal T AddInternal<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			var c = AddInternal((Component)Activator.CreateInstance(type));
			if (c is MonoBehaviour b && active && !EngineHost.building) b.Wake();
			return c;
		}
		public Component AddComponent(string typeName) => AddComponent(EngineHost.FindType(typeName));
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public Component GetComponent(string typeName) => GetComponent(EngineHost.FindType(typeName));
		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;

		/// <summary>
		/// An undefined tag just gives null in this stub. Unity throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) =>
			EngineHost.AllObjects().OfType<GameObject>().FirstOrDefault(g => g.tag == tag && g.active);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (!active) return;
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
			{
				var m = b.Method(methodName);
				if (m == null) continue;
				received = true;
				var ps = m.GetParameters();
				var result = EngineHost.Guard(() => m.Invoke(b, ps.Length == 0 ? null : new[] { Boo.Lang.Runtime.RuntimeServices.Coerce(value, ps[0].ParameterType) }));
				if (result is IEnumerator e) b.StartCoroutine(e);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public Animation animation => GetComponent<Animation>();

		internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(name) { tag = tag, layer = layer, isActive = isActive, keep = false };
			map[this] = go;
			var t = go.transform;
			t.localPosition = transform.localPosition; t.localRotation = transform.localRotation; t.localScale = transform.localScale;
			map[transform] = t;
			foreach (var c in components.Skip(1))
			{
				var copy = c.CloneFor(go);
				copy.Reregister();
				go.components.Add(copy);
				map[c] = copy;
			}
			if (parent != null) t.SetParentRaw(parent);
			foreach (var child in transform.children.ToList()) child.gameObject.CloneTree(map, t);
			return go;
		}

		internal void FixReferences(Dictionary<Object, Object> map)
		{
			foreach (var t in transform.Tree())
				foreach (var c in t.gameObject.components.OfType<MonoBehaviour>())
					foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
						if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out var n))
							f.SetValue(c, n);
		}

		internal override void DestroyNow()
		{
			foreach (var t in transform.Tree().Reverse().ToList())
			{
				var g = t.gameObject;
				if (g.destroyed) continue;
				if (g.active) g.ActivationChanged(false);
				foreach (var c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
			transform.SetParentRaw(null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string typeName) => gameObject.GetComponent(typeName);
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public Component GetComponentInChildren(Type type) =>
			transform.Tree().Where(t => t.gameObject.active).Select(t => t.gameObject.GetComponent(type)).FirstOrDefault(c => c);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			gameObject.SendMessage(methodName, value, options);

		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public AudioSource audio => gameObject.audio;
		public Camera camera => gameObject.camera;
		public GUIText guiText => gameObject.guiText;
		public GUITexture guiTexture => gameObject.guiTexture;
		public Animation animation => gameObject.animation;

		internal virtual Component CloneFor(GameObject go)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}

		internal override void DestroyNow()
		{
			if (this is Behaviour b && b.enabled) b.enabled = false;
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.active && !destroyed)
					b.Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: the enumerator, its owner and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitFor;
		float resumeAt;
		int yieldFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		/// <summary>Whether it may go on: never in the frame it yielded.</summary>
		internal bool Ready()
		{
			if (Time.frameCount == yieldFrame) return false;
			switch (waitFor)
			{
				case WaitForSeconds _: return Time.time >= resumeAt;
				case WWW www: return www.isDone;
				case Coroutine c: return c.done;
				default: return true;
			}
		}

		/// <summary>Runs until the next yield; nested enumerators run inside this one.</summary>
		internal void Step()
		{
			while (!done)
			{
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { EngineHost.ReportException(ex); done = true; return; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { done = true; return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				waitFor = y;
				yieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
				return;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		Dictionary<string, MethodInfo> methods;

		public static void print(object message) => Debug.Log(message);

		internal override Component CloneFor(GameObject go)
		{
			var b = (MonoBehaviour)base.CloneFor(go);
			b.awoken = b.started = false;
			b.coroutines = new List<Coroutine>();
			return b;
		}

		internal MethodInfo Method(string name)
		{
			methods ??= new Dictionary<string, MethodInfo>();
			if (!methods.TryGetValue(name, out var m))
			{
				for (var t = GetType(); t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null)
						?? t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				methods[name] = m;
			}
			return m;
		}

		/// <summary>Calls an engine message such as Update; a coroutine result is started.</summary>
		internal void Call(string name, params object[] args)
		{
			var m = Method(name);
			if (m == null) return;
			var ps = m.GetParameters();
			var result = EngineHost.Guard(() => m.Invoke(this, ps.Length == 0 ? null : args.Take(ps.Length).ToArray()));
			if (result is IEnumerator e) StartCoroutine(e);
		}

		internal void Wake()
		{
			if (!awoken) { awoken = true; Call("Awake"); }
			if (enabled && gameObject.active && !destroyed) Call("OnEnable");
		}

		public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Start(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Method(methodName);
			var ps = m.GetParameters();
			var e = (IEnumerator)m.Invoke(this, ps.Length == 0 ? null : new[] { Boo.Lang.Runtime.RuntimeServices.Coerce(value, ps[0].ParameterType) });
			return Start(e, methodName);
		}

		Coroutine Start(IEnumerator routine, string methodName)
		{
			var c = new Coroutine(this, routine, methodName);
			if (!gameObject.active)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in coroutines.Where(c => c.methodName == methodName)) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in coroutines) c.done = true;
			coroutines.Clear();
		}

		internal void RunCoroutines()
		{
			foreach (var c in coroutines.ToList())
				if (!c.done && c.Ready()) c.Step();
			coroutines.RemoveAll(c => c.done);
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => parentT;
			set
			{
				var pos = position; var rot = rotation;
				SetParentRaw(value);
				position = pos; rotation = rot;
			}
		}

		internal void SetParentRaw(Transform p)
		{
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
		}

		internal Transform Root() => parentT == null ? this : parentT.Root();
		internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var s = lossyScale;
			var v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void LookAt(Transform target) { if (target) LookAt(target.position); }
		public void LookAt(Transform target, Vector3 worldUp) { if (target) LookAt(target.position, worldUp); }
		public void LookAt(Vector3 point) => LookAt(point, Vector3.up);
		public void LookAt(Vector3 point, Vector3 worldUp)
		{
			var d = point - position;
			if (d.sqrMagnitude > 1e-8f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		internal override Component CloneFor(GameObject go) => throw new InvalidOperationException();
	}
}
