// Stand-in for the Unity engine API that the game's scripts call (not Unity itself): objects and
// components, transforms, particles, audio, prefs, input and screen, plus Engine, a small game loop
// that the host program (the example, the tests) drives in place of Unity's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object counts as false.
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			// The object turns false and leaves every list at once. Unity destroys at the end of
			// the frame, and the object still tests true until then.
			obj.destroyed = true;
			if (obj is Component c) c.gameObject.components.Remove(c);
			if (obj is GameObject go)
			{
				Engine.objects.Remove(go);
				go.components.ForEach(k => k.destroyed = true);
				foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// The rotation argument is ignored here, while Unity applies it to the copy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy(original, null);
			copy.transform.position = position;
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject go = new GameObject(parent ? original.name : original.name + "(Clone)") { tag = original.tag, active = original.active };
			go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			go.transform.eulerAngles = original.transform.eulerAngles;
			foreach (Component c in original.components.Where(k => !(k is Transform)))
			{
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				if (copy is MonoBehaviour b) b.awoken = b.started = false;
				go.components.Add(copy);
			}
			foreach (Transform child in original.transform.children) Copy(child.gameObject, go.transform);
			return go;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public bool CompareTag(string tag) { return this.tag == tag; }

		// Awake (the first time) and OnEnable run at once when the object becomes active, as in Unity.
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			// Deactivating calls nothing here, while Unity calls OnDisable on the object's enabled
			// scripts.
			if (!was && activeInHierarchy) Engine.Wake(this, true);
		}

		// Calls the named method, private ones too, on every script of this object that has it.
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no script has is skipped silently. Unity's default RequireReceiver
			// option logs an error in that case.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
	}

	public enum Space { World, Self }

	// Holds Euler angles only; Quaternion.identity is the one rotation the scripts pass.
	public class Transform : Component
	{
		public Vector3 localPosition, eulerAngles;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) value.children.Add(this);
			}
		}

		public Transform root { get { return parentTransform ? parentTransform.root : this; } }

		public Vector3 position
		{
			get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
			set { localPosition = parentTransform ? value - parentTransform.position : value; }
		}

		// With Euler angles alone, turning about one axis is the same in world and self space.
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			eulerAngles = eulerAngles + new Vector3(xAngle, yAngle, zAngle);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal object Call(string methodName, object value = null)
		{
			(Type, string) key = (GetType(), methodName);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Time.time + time });
		}

		public void StartCoroutine(string methodName)
		{
			Engine.Pending routine = new Engine.Pending { owner = this, routine = (IEnumerator)Call(methodName) };
			Engine.routines.Add(routine);
			Engine.Resume(routine);
		}
	}

	// The host's part: Run lets game time pass in frames of Engine.Step seconds, calling the scripts'
	// Awake, OnEnable, Start, FixedUpdate and Update in Unity's order, then due Invokes and coroutines.
	public static class Engine
	{
		public const float Step = 0.02f;
		public static float MouseX;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Pending> invokes = new List<Pending>(), routines = new List<Pending>();
		static int frame;

		internal class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public float at;
		}

		public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

		// An empty scene at time 0 with nothing saved.
		public static void Reset()
		{
			objects.Clear();
			invokes.Clear();
			routines.Clear();
			PlayerPrefs.values.Clear();
			MouseX = 0;
			frame = 0;
			Time.time = 0;
		}

		public static void Run(float seconds)
		{
			StartScripts();
			for (int n = (int)Math.Round(seconds / Step); n > 0; n--)
			{
				Time.time = (float)(++frame * (double)Step);
				StartScripts();
				// Each frame runs FixedUpdate exactly once before Update. Unity runs FixedUpdate
				// on its own timestep, zero or more times per frame.
				foreach (MonoBehaviour b in Running()) b.Call("FixedUpdate");
				foreach (MonoBehaviour b in Running()) b.Call("Update");
				foreach (Pending p in invokes.Where(Due).OrderBy(p => p.at).ToList())
				{
					invokes.Remove(p);
					if (p.owner) p.owner.Call(p.method);
				}
				routines.RemoveAll(p => !p.owner || !p.owner.gameObject.activeInHierarchy);
				foreach (Pending p in routines.Where(Due).ToList()) Resume(p);
			}
		}

		static bool Due(Pending p) { return p.at <= Time.time + 0.001f; }

		static List<MonoBehaviour> Scripts()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static IEnumerable<MonoBehaviour> Running() { return Scripts().Where(b => b.started && b.enabled && b); }

		static void StartScripts()
		{
			foreach (GameObject go in objects.Where(o => !o.transform.parent).ToList()) Wake(go, false);
			foreach (MonoBehaviour b in Scripts())
			{
				if (b.awoken && !b.started && b.enabled && b)
				{
					b.started = true;
					b.Call("Start");
				}
			}
		}

		// Awake once, then OnEnable, down an active hierarchy; all = false only wakes new scripts.
		internal static void Wake(GameObject go, bool all)
		{
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.awoken && !all) continue;
				if (!b.awoken)
				{
					b.awoken = true;
					b.Call("Awake");
				}
				if (b.enabled && go.activeInHierarchy) b.Call("OnEnable");
			}
			foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject, all);
		}

		internal static void Resume(Pending p)
		{
			if (!p.routine.MoveNext()) routines.Remove(p);
			else p.at = Time.time + (p.routine.Current is WaitForSeconds w ? w.seconds : Step);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored. Unity adds the required component when the script is added.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, float> values = new Dictionary<string, float>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out float v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out float v) ? (int)v : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Input
	{
		/// <summary>
		/// Any axis other than "Mouse X" gives 0 here, while Unity throws ArgumentException for an
		/// axis the Input Manager does not define.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse X" ? Engine.MouseX : 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// Plain fields that the host may set. In Unity these are read-only properties.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public class Sprite : Object { }
	public class Canvas : Behaviour { }
	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }

	public class Material
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material() };
		/// <summary>
		/// Returns the shared first material itself. Unity's Renderer.material makes and returns an
		/// instance for this renderer.
		/// </summary>
		public Material material { get { return materials[0]; } }
	}

	// Has no particles: a played system lives for its duration, and Clear ends that life.
	public class ParticleSystem : Component
	{
		public float duration = 1;
		bool playing;
		float startTime;

		public void Play()
		{
			playing = true;
			startTime = Time.time;
			Debug.Log("Particles: " + gameObject.name + " plays");
		}

		public void Clear() { playing = false; }

		public bool IsAlive(bool withChildren)
		{
			return playing && Time.time - startTime < duration
				|| withChildren && transform.children.Any(t => t.GetComponent<ParticleSystem>() is ParticleSystem p && p.IsAlive(true));
		}
	}

	// Plays nothing: prints the name of the clip it plays.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { Debug.Log("Sound: " + clip.name); }
		public void PlayOneShot(AudioClip clip) { Debug.Log("Sound: " + clip.name); }
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
