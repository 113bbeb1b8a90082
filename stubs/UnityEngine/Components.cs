// A plain, headless stand-in for the Unity engine: colliders, renderers, the animator, audio,
// the camera and the assets they name. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, p = transform.position;
				return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z),
					new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				Bounds b = sprite.bounds;
				Vector3 s = transform.lossyScale, p = transform.position;
				return new Bounds(new Vector3(p.x + b.center.x * s.x, p.y + b.center.y * s.y, p.z),
					new Vector3(System.Math.Abs(b.size.x * s.x), System.Math.Abs(b.size.y * s.y), 0));
			}
		}
	}

	public class Sprite : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
	}

	public class ParticleSystem : Component { }

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float time;
		public bool IsName(string name) { return state != null && (state == name || "Base Layer." + state == name); }
		public float normalizedTime { get { return time; } }
		public int tagHash { get { return 0; } }
	}

	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	/// <summary>
	/// The part of an animator controller that the stand-in plays: states, each a clip of a set length
	/// that may lead to a next state, switch a child object on while it plays and, at a set time, call
	/// a method by name on the animator's object (an animation event). A state is entered when a
	/// trigger is set or a bool turns to a value; the entry state starts when the animator does.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		public class State
		{
			public float length = 1, eventTime;
			public string next, child, eventName;
		}

		public string entryState;
		internal readonly Dictionary<string, State> states = new Dictionary<string, State>();
		internal readonly Dictionary<(int, bool), string> transitions = new Dictionary<(int, bool), string>();

		public State AddState(string name, float length, string next = null)
		{
			return states[name] = new State { length = length, next = next };
		}

		/// <summary>Into state when the trigger of that name is set (value true), or the bool turns to value.</summary>
		public void AddTransition(string parameter, bool value, string state)
		{
			transitions[(Animator.StringToHash(parameter), value)] = state;
		}
	}

	/// <summary>
	/// Keeps parameters and a current state, set by Play or by its controller's transitions, and
	/// plays the controller's clips frame by frame. A state with no clip lasts one second. Switched
	/// off with its object, it comes back with its parameters and state at their defaults.
	/// </summary>
	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		string state;
		float elapsed;
		bool eventDone;
		public float speed = 1;
		public AnimatorUpdateMode updateMode;
		public RuntimeAnimatorController runtimeAnimatorController;

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				names[h] = name;
				return h;
			}
		}

		public void SetBool(int id, bool value)
		{
			bool was = GetBool(id);
			parameters[id] = value;
			if (was != value) transition(id, value);
		}
		public bool GetBool(int id) { object v; return parameters.TryGetValue(id, out v) && (bool)v; }
		public void SetInteger(int id, int value) { parameters[id] = value; }
		public void SetTrigger(int id) { parameters[id] = !transition(id, true); }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }

		/// <summary>Enters the state the controller leads to from this parameter and value; false when none.</summary>
		bool transition(int id, bool value)
		{
			string to;
			if (runtimeAnimatorController == null || !runtimeAnimatorController.transitions.TryGetValue((id, value), out to)) return false;
			enter(to, 0);
			return true;
		}

		RuntimeAnimatorController.State current
		{
			get
			{
				RuntimeAnimatorController.State s = null;
				if (state != null && runtimeAnimatorController != null) runtimeAnimatorController.states.TryGetValue(state, out s);
				return s;
			}
		}

		void enter(string name, float normalizedTime)
		{
			RuntimeAnimatorController.State s = current;
			if (s != null && s.child != null) child(s.child).SetActive(false);
			state = name;
			eventDone = false;
			s = current;
			elapsed = normalizedTime * (s == null ? 1 : s.length);
			if (s != null && s.child != null) child(s.child).SetActive(true);
		}

		GameObject child(string name)
		{
			foreach (Transform t in transform.children)
				if (t.gameObject.name == name) return t.gameObject;
			throw new KeyNotFoundException(name + " is not a child of " + gameObject.name);
		}

		public void Play(string stateName, int layer, float normalizedTime) { enter(stateName, normalizedTime); }

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			string name;
			Play(names.TryGetValue(stateNameHash, out name) ? name : state, layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			RuntimeAnimatorController.State s = current;
			return new AnimatorStateInfo { state = state, time = elapsed / (s == null ? 1 : s.length) };
		}

		/// <summary>One frame of the current clip: its event when its time comes, the next state when it ends.</summary>
		internal void step()
		{
			if (state == null && runtimeAnimatorController != null && runtimeAnimatorController.entryState != null)
				enter(runtimeAnimatorController.entryState, 0);
			RuntimeAnimatorController.State s = current;
			elapsed += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			if (s == null) return;
			if (s.eventName != null && !eventDone && elapsed >= s.eventTime)
			{
				eventDone = true;
				gameObject.SendMessage(s.eventName, null, SendMessageOptions.RequireReceiver);
			}
			if (s.next != null && elapsed >= s.length && current == s && isActiveAndEnabled) enter(s.next, 0);
		}

		/// <summary>Its object was switched off: back to the defaults.</summary>
		internal void reset()
		{
			enter(null, 0);
			parameters.Clear();
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	/// <summary>Plays nothing; a clip counts as playing for its length of real time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute, loop;
		float playingUntil = -1;

		public bool isPlaying { get { return playingUntil < 0 ? false : loop || Time.realtimeSinceStartup < playingUntil; } }
		public void Play() { playingUntil = Time.realtimeSinceStartup + (clip == null ? 0 : clip.length); }
		public void PlayOneShot(AudioClip one) { }
		public void Stop() { playingUntil = -1; }
		public void Pause() { playingUntil = -1; }
	}

	/// <summary>An orthographic camera looking at its transform's position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 3.2f;

		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (viewport.x - 0.5f) * w, p.y + (viewport.y - 0.5f) * h, viewport.z);
		}
	}
}
