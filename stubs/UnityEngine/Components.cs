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

	/// <summary>Keeps parameters and a current state set by Play; no clips run, a state lasts one second.</summary>
	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		string state;
		float stateStart;
		public float speed = 1;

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

		public void SetBool(int id, bool value) { parameters[id] = value; }
		public bool GetBool(int id) { object v; return parameters.TryGetValue(id, out v) && (bool)v; }
		public void SetInteger(int id, int value) { parameters[id] = value; }
		public void SetTrigger(int id) { parameters[id] = true; }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			stateStart = Time.time - normalizedTime;
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			string name;
			Play(names.TryGetValue(stateNameHash, out name) ? name : state, layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { state = state, time = (Time.time - stateStart) * speed };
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
