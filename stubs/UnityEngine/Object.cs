// A plain, headless stand-in for the Unity engine: objects, components and the hierarchy,
// with the life cycle run by Engine's frame loop. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		internal readonly int id = ++_nextId;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }

		static bool isNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = isNull(a), bn = isNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !isNull(o); }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			Component c = original as Component;
			if (go == null && c != null) go = c.gameObject;
			// An object that is neither a GameObject nor a Component comes back as itself rather
			// than as the copy Unity makes.
			if (go == null) return original;
			GameObject clone = Cloner.clone(go);
			if (c == null) return clone;
			int index = go.components.IndexOf(c);
			return clone.components[index];
		}

		public static void Destroy(Object o)
		{
			if (!isNull(o)) Engine.pendingDestroy.Add(o);
		}

		public static void DestroyImmediate(Object o)
		{
			if (isNull(o)) return;
			GameObject go = o as GameObject;
			if (go != null) go.destroyNow();
			else if (o is Component) ((Component)o).destroyNow();
			else o.destroyed = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.allObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public bool CompareTag(string t) { return _gameObject.CompareTag(t); }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { _gameObject.GetComponentsInChildren(includeInactive, result); }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public override string ToString() { return (_gameObject == null ? "" : _gameObject.name) + " (" + GetType().FullName + ")"; }

		internal virtual void destroyNow()
		{
			if (destroyed) return;
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null) mb.teardown();
			_gameObject.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				onEnabledChanged();
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
		internal virtual void onEnabledChanged() { }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool _activeSelf = true;
		Transform _transform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.creatingAssets > 0;
			_transform = new Transform();
			_transform._gameObject = this;
			components.Add(_transform);
			if (!isAsset) Engine.addRoot(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset) return false;
				for (Transform t = _transform; t != null; t = t.parent)
					if (!t.gameObject._activeSelf) return false;
				return true;
			}
		}
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			HashSet<GameObject> before = activeStates();
			_activeSelf = value;
			Engine.applyActivation(this, before);
		}

		/// <summary>This object and its descendants that are active now, for Engine.applyActivation.</summary>
		internal HashSet<GameObject> activeStates()
		{
			List<GameObject> list = new List<GameObject>();
			collect(list);
			list.RemoveAll(g => !g.activeInHierarchy);
			return new HashSet<GameObject>(list);
		}

		internal void collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform c in _transform.children) c.gameObject.collect(list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) Engine.activate(mb);
			return c;
		}

		internal void attach(Component c)
		{
			c._gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Engine.behaviours.Add(mb);
			Collider2D col = c as Collider2D;
			if (col != null) Engine.colliders.Add(col);
			if (c is Animator) Engine.animators.Add((Animator)c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			GetComponentsInChildren(includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			List<GameObject> all = new List<GameObject>();
			collect(all);
			foreach (GameObject g in all)
				if (includeInactive || g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T) result.Add((T)(object)c);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.invoke(methodName, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// The whole name is compared as it stands, so a name with '/' is not followed as a path
		/// through the hierarchy as it is in Unity.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.allObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that no object carries gives null here, with no notion of defined tags; Unity
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.allObjects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		internal void destroyNow()
		{
			if (destroyed) return;
			List<GameObject> all = new List<GameObject>();
			collect(all);
			HashSet<GameObject> before = activeStates();
			_activeSelf = false;
			Engine.applyActivation(this, before);
			_transform.setParentRaw(null);
			Engine.roots.Remove(this);
			for (int i = all.Count - 1; i >= 0; i--)
			{
				foreach (Component c in all[i].components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) mb.teardown();
					c.destroyed = true;
				}
				all[i].destroyed = true;
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent == value) return;
				Vector3 world = position;
				Vector3 scale = lossyScale;
				HashSet<GameObject> before = gameObject.activeStates();
				setParentRaw(value);
				if (value == null) Engine.addRoot(gameObject); else Engine.roots.Remove(gameObject);
				position = world;
				Vector3 ps = _parent == null ? new Vector3(1, 1, 1) : _parent.lossyScale;
				localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
				Engine.applyActivation(gameObject, before);
			}
		}

		internal void setParentRaw(Transform value)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (_parent != null) _parent.children.Add(this);
		}

		static float div(float a, float b) { return b == 0 ? a : a / b; }

		/// <summary>
		/// Local scales are multiplied axis by axis with parents' rotation ignored, whereas Unity's
		/// lossyScale takes rotation into account.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform p = _parent; p != null; p = p._parent)
					s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
				return s;
			}
		}

		/// <summary>
		/// Parent rotation plays no part here: world position is the parent's position plus the
		/// local position scaled axis by axis, whereas Unity also rotates it.
		/// </summary>
		public Vector3 position
		{
			get
			{
				if (_parent == null) return localPosition;
				Vector3 pp = _parent.position, ps = _parent.lossyScale;
				return new Vector3(pp.x + localPosition.x * ps.x, pp.y + localPosition.y * ps.y, pp.z + localPosition.z * ps.z);
			}
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 pp = _parent.position, ps = _parent.lossyScale;
				localPosition = new Vector3(div(value.x - pp.x, ps.x), div(value.y - pp.y, ps.y), div(value.z - pp.z, ps.z));
			}
		}

		/// <summary>
		/// The world rotation is just the local one, with parents ignored, unlike Unity, which
		/// composes the rotations up the hierarchy.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		/// <summary>
		/// Adds the angles to the stored Euler angles rather than composing rotations in the
		/// object's own space as Unity does.
		/// </summary>
		public void Rotate(Vector3 euler) { localRotation = Quaternion.Euler(localRotation.eulerAngles + euler); }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal override void onEnabledChanged()
		{
			if (!awoken || !gameObject.activeInHierarchy) return;
			invoke(enabled ? "OnEnable" : "OnDisable", null);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Messages.find(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		internal void teardown()
		{
			coroutines.Clear();
			if (awoken) invoke("OnDestroy", null);
			Engine.behaviours.Remove(this);
		}

		/// <summary>Calls the message of that name if this behaviour has one; true when it was found.</summary>
		internal bool invoke(string message, object arg)
		{
			MethodInfo m = Messages.find(GetType(), message, arg == null ? 0 : 1);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			object result;
			try { result = m.Invoke(this, args); }
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(routine);
			return true;
		}
	}

	/// <summary>Finds messages by name on a behaviour's type and its bases, private ones too.</summary>
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The most derived method of that name with at most one parameter, preferring argCount.</summary>
		internal static MethodInfo find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name != name || n > 1 || m.IsGenericMethod) continue;
					if (found == null || n == argCount) found = m;
				}
			cache[key] = found;
			return found;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public float progress { get; internal set; }
		public bool isDone { get { return done; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		object waitFor;
		float resumeAt;
		internal int steppedFrame = -1;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			routines.Push(routine);
		}

		internal bool ready()
		{
			if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
			if (waitFor is AsyncOperation) return ((AsyncOperation)waitFor).isDone;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			return true;
		}

		internal void step()
		{
			steppedFrame = Time.frameCount;
			while (routines.Count > 0)
			{
				IEnumerator top = routines.Peek();
				if (!top.MoveNext()) { routines.Pop(); continue; }
				waitFor = top.Current;
				if (waitFor is IEnumerator) { routines.Push((IEnumerator)waitFor); waitFor = null; continue; }
				if (waitFor is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waitFor).seconds;
				return;
			}
			done = true;
			owner.coroutines.Remove(this);
		}
	}
}
