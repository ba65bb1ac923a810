// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which can't run here: only the
// members the game's scripts call, and Host, the host program's part (run a frame, clear the scene).
// It draws nothing; colliders are axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class SerializeFieldAttribute : Attribute { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => default;
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => v.Length();
		internal N.Vector3 v => new N.Vector3(x, y, z);
		internal static Vector3 Of(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => Of(a.v + b.v);
		public static Vector3 operator -(Vector3 a, Vector3 b) => Of(a.v - b.v);
		public static Vector3 operator *(Vector3 a, float f) => Of(a.v * f);
		public static Vector3 operator /(Vector3 a, float f) => Of(a.v / f);
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		const float Rad = MathF.PI / 180;
		internal N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		// Turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad));
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Mathf.Clamp01(t)));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.Of(N.Vector3.Transform(v.v, r.q));
		internal Quaternion inverse => new Quaternion(N.Quaternion.Inverse(q));
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward, r = this * new Vector3(1, 0, 0), u = this * new Vector3(0, 1, 0);
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
			}
		}
		static float Degrees(float radians) => (radians / Rad % 360 + 360) % 360;
		internal static Quaternion Facing(Vector3 d) => Euler(MathF.Asin(Math.Clamp(-d.y / d.magnitude, -1, 1)) / Rad, MathF.Atan2(d.x, d.z) / Rad, 0);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		internal static float Clamp01(float t) => Math.Clamp(t, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float LerpAngle(float a, float b, float t)
		{
			float d = ((b - a) % 360 + 360) % 360;
			return Lerp(a, a + (d > 180 ? d - 360 : d), t);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int seed { set => random = new System.Random(value); }
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime, unscaledDeltaTime;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept only in memory for the process, unlike Unity, which stores PlayerPrefs on disk
		/// between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Input { public static Vector3 acceleration; }
	public enum ScreenOrientation { Portrait, LandscapeLeft }
	public static class Screen { public static ScreenOrientation orientation; }
	public static class AudioListener { public static float volume = 1; }
	public static class Debug { public static void LogError(object message) => Console.Error.WriteLine(message); }

#pragma warning disable CS0660, CS0661
	public class Object
	{
		public string name;
		internal bool destroyed;
		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		static bool Dead(Object o) => (object)o == null || o.destroyed;
		internal Object Clone() => (Object)MemberwiseClone();

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Host.live.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
		public static T Instantiate<T>(T original) where T : Object => Copy(original, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Copy(original, t => { t.position = position; t.rotation = rotation; });
		// Copies the hierarchy and its components' fields; the copy is active.
		static T Copy<T>(T original, Action<Transform> place) where T : Object
		{
			var component = original as Component;
			var source = component?.gameObject ?? original as GameObject;
			var copy = source.Copy(null);
			place?.Invoke(copy.transform);
			// Unity would leave the clone of an inactive original inactive; here every copy is
			// switched on.
			copy.SetActive(true);
			return component == null ? copy as T : copy.components[source.components.IndexOf(component)] as T;
		}
		public static void Destroy(Object o)
		{
			// Destruction is immediate and only a GameObject is accepted, as a component fails
			// this cast; Unity also destroys single components and waits until after the current
			// frame's updates.
			var g = (GameObject)o;
			foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
			g.transform.parent = null;
			foreach (var c in g.components) { c.destroyed = true; Host.live.Remove(c); }
			g.destroyed = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public string tag;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GameObject(string name) { this.name = name; transform = Add(new Transform()); }

		T Add<T>(T c) where T : Component { c.gameObject = this; components.Add(c); Host.live.Add(c); return c; }
		public T AddComponent<T>() where T : Component, new() { var c = Add(new T()); Wake(); return c; }
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Searches inactive children too, unlike Unity's default, which skips inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.Select(t => t.gameObject.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
		public bool CompareTag(string t) => tag == t;
		public void SetActive(bool value) { activeSelf = value; Wake(); }

		// Awake for each behaviour that hasn't had it, once its object is active.
		void Wake()
		{
			if (!activeInHierarchy) return;
			foreach (var b in components.OfType<MonoBehaviour>().Where(b => !b.awake).ToArray()) { b.awake = true; b.Send("Awake"); }
			foreach (var child in transform.children.ToArray()) child.gameObject.Wake();
		}
		internal void Send(string message, object arg) { foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Send(message, arg); }
		internal GameObject Copy(Transform parent)
		{
			// The copy keeps the original's name, whereas Unity adds "(Clone)".
			var g = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			var t = g.transform;
			t.SetParent(parent);
			(t.localPosition, t.localRotation, t.localScale) = (transform.localPosition, transform.localRotation, transform.localScale);
			foreach (var c in components.Skip(1))
			{
				// A shallow field copy: references stay pointed at the original's objects, whereas
				// Unity repoints references within the cloned hierarchy to the matching copies.
				var copy = g.Add((Component)c.Clone());
				if (copy is MonoBehaviour b) b.awake = b.started = false;
			}
			foreach (var child in transform.children) child.gameObject.Copy(t);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.GetComponent<T>() is T c) return c;
			return default;
		}
		public bool CompareTag(string t) => gameObject.CompareTag(t);
	}

	// Keeps local values under its parent; world values go through the parent's.
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent { get => parentTransform; set => SetParent(value); }
		public void SetParent(Transform p)
		{
			var (pos, rot) = (position, rotation);
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			(position, rotation) = (pos, rot);
		}
		public Vector3 position
		{
			// Parents' scale is ignored, unlike Unity, where a parent's scale stretches its
			// children's world positions.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.inverse * value;
		}
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public List<Transform>.Enumerator GetEnumerator() => children.GetEnumerator();
		public void LookAt(Transform target) => rotation = Quaternion.Facing(target.position - position);
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;
		internal bool live => !destroyed && enabled && gameObject.activeInHierarchy;
		internal void Send(string message, params object[] args) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	public class Camera : Behaviour { public float nearClipPlane = 0.3f, farClipPlane = 1000; }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip played;
		public float playedVolume;
		/// <summary>
		/// Records only the last clip and volume; nothing is heard.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) => (played, playedVolume) = (clip, volumeScale);
	}

	/// <summary>
	/// No gravity or forces act here; Host.Frame only derives velocity from how far scripts moved
	/// the body in a frame.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		internal Vector3 from;
	}

	// A box of `size` around its transform's position.
	public class Collider : Component
	{
		/// <summary>
		/// The box ignores the transform's rotation and scale, unlike Unity's BoxCollider.
		/// </summary>
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
		internal (N.Vector3, N.Vector3) Box(float grow)
		{
			var half = size.v / 2 + new N.Vector3(grow);
			return (transform.position.v - half, transform.position.v + half);
		}
		internal bool Overlaps(Collider other)
		{
			var ((a0, a1), (b0, b1)) = (Box(0), other.Box(0));
			var (lo, hi) = (N.Vector3.Max(a0, b0), N.Vector3.Min(a1, b1));
			return lo.X < hi.X && lo.Y < hi.Y && lo.Z < hi.Z;
		}
	}

	public struct RaycastHit { public Collider collider; }

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) =>
			SphereCast(origin, 0, direction, out hit, maxDistance);

		// The nearest active collider along the ray within maxDistance; one that holds the origin is skipped.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			var (o, d) = (origin.v, N.Vector3.Normalize(direction.v));
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				var (lo, hi) = c.Box(radius);
				if (o == N.Vector3.Clamp(o, lo, hi)) continue;
				var (t1, t2) = ((lo - o) / d, (hi - o) / d);
				var (near, far) = (N.Vector3.Min(t1, t2), N.Vector3.Max(t1, t2));
				float enter = MathF.Max(near.X, MathF.Max(near.Y, near.Z)), exit = MathF.Min(far.X, MathF.Min(far.Y, far.Z));
				if (enter <= exit && enter >= 0 && enter <= maxDistance) (maxDistance, hit.collider) = (enter, c);
			}
			return hit.collider != null;
		}
	}

	// The host program's part: it runs the frames and clears the scene between scenes.
	public static class Host
	{
		internal static readonly List<Component> live = new List<Component>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Start, Update, the trigger check, then LateUpdate.
		public static void Frame(float seconds)
		{
			(Time.unscaledDeltaTime, Time.deltaTime) = (seconds, seconds * Time.timeScale);
			var bodies = Object.FindObjectsOfType<Rigidbody>();
			foreach (var b in bodies) b.from = b.transform.position;
			Call("Start", true);
			Call("Update");
			if (Time.deltaTime > 0)
				foreach (var b in bodies) b.velocity = (b.transform.position - b.from) / Time.deltaTime;
			var colliders = Object.FindObjectsOfType<Collider>();
			var underBody = colliders.Select(c => c.GetComponentInParent<Rigidbody>() != null).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					var (a, b) = (colliders[i], colliders[j]);
					if ((a.isTrigger || b.isTrigger) && (underBody[i] || underBody[j]) && a.Overlaps(b)
						&& now.Add((a, b)) && !touching.Contains((a, b)))
					{
						// Only entering is reported; Unity would also send OnTriggerStay and
						// OnTriggerExit.
						a.gameObject.Send("OnTriggerEnter", b);
						b.gameObject.Send("OnTriggerEnter", a);
					}
				}
			touching = now;
			Call("LateUpdate");
		}

		static void Call(string message, bool start = false)
		{
			foreach (var b in live.OfType<MonoBehaviour>().ToArray())
				if (b.live && !(start && b.started))
				{
					b.started |= start;
					b.Send(message);
				}
		}

		// Destroys every object before another scene is built.
		public static void Clear()
		{
			foreach (var c in live) c.destroyed = c.gameObject.destroyed = true;
			live.Clear();
			touching.Clear();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text; }
	public class Image : Behaviour { public float fillAmount; }
}
