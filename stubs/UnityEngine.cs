// Stand-in for the Unity engine, which is not on these machines and is not rebuilt: only the members
// the game's scripts call, doing the engine's part plainly, plus the host-side calls (Host,
// GameObject.isPrefab, Time.time, Application.loadedLevel) that the example and the tests use to
// build a scene, run frames and press keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal virtual bool gone => false;

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) =>
			ReferenceEquals(a, b) || (a is null || b is null) && (a is null || a.gone) && (b is null || b.gone);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Copies a GameObject with its children and components; references that point inside the
		/// original point at the copy's matching object or component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// The original is cast to GameObject, so passing a component throws here, while Unity
			// also accepts a component and copies its object.
			GameObject copy = Copy((GameObject)original, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in map.Values.OfType<Component>())
				foreach (var f in Fields(c.GetType()))
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped))
						f.SetValue(c, mapped);
			copy.Refresh();
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			// The copy keeps the original's name, unlike Unity, which adds (Clone) to it.
			var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (var c in original.components.Where(c => !(c is Transform)))
			{
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.gameObject = copy;
				foreach (var f in Fields(c.GetType()))
					f.SetValue(k, f.GetValue(c));
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (var child in original.transform.children)
				Copy(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		public static void DestroyImmediate(Object obj)
		{
			// Anything but a GameObject is ignored here, whereas Unity's DestroyImmediate also
			// removes a single component.
			if (obj is GameObject g && g != null)
				g.Destroy();
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			((GameObject)obj).kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed, kept;
		/// <summary>Host side: a prefab is an asset, not in the scene; only its copies run.</summary>
		public bool isPrefab;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		internal override bool gone => destroyed;

		public bool activeInHierarchy =>
			activeSelf && !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Refresh();
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (var g in Tree())
				g.activeSelf = value;
			Refresh();
		}

		IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

		/// <summary>Delivers Awake, OnEnable and OnDisable to this object and its children as their state asks.</summary>
		internal void Refresh()
		{
			foreach (var b in Tree().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				b.Refresh();
		}

		internal void Destroy()
		{
			foreach (var child in transform.children.ToList())
				child.gameObject.Destroy();
			foreach (var b in components.OfType<MonoBehaviour>())
			{
				if (b.on)
					b.Call("OnDisable");
				if (b.awoken)
					b.Call("OnDestroy");
			}
			destroyed = true;
			all.Remove(this);
			transform.parent = null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			(c as MonoBehaviour)?.Refresh();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SendMessage(string methodName, object value)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				b.Call(methodName, value);
		}

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		internal override bool gone => gameObject.destroyed;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, on, started;

		/// <summary>Calls a message method such as Update by name, whatever its access.</summary>
		internal void Call(string method, params object[] args) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?
				.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

		internal void Refresh()
		{
			if (Host.loading)
				return;
			bool live = gameObject.activeInHierarchy;
			if (live && !awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (live != on)
			{
				on = live;
				Call(live ? "OnEnable" : "OnDisable");
			}
		}

		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Host.Routine { owner = this, steps = routine };
			Host.routines.Add(r);
			Host.Step(r);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Host side: what the engine does between the scripts' calls.</summary>
	public static class Host
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float at; }
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static bool loading;

		public static IReadOnlyList<GameObject> objects => GameObject.all;

		/// <summary>Builds a scene: the objects and their fields first, then Awake and OnEnable, as a scene load does.</summary>
		public static void Load(Action build)
		{
			loading = true;
			build();
			loading = false;
			foreach (var g in GameObject.all.Where(g => g.transform.parent == null).ToList())
				g.Refresh();
		}

		public static void Press(KeyCode key) => Input.pressed.Add(key);

		/// <summary>One frame: physics, then FixedUpdate, Update and the coroutines.</summary>
		public static void Frame()
		{
			// Each frame lasts a fixed 0.02 seconds times timeScale and runs FixedUpdate exactly
			// once. In Unity the frame time varies, and FixedUpdate may run several times or not
			// at all in a frame.
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.down = Input.pressed;
			Input.pressed = new HashSet<KeyCode>();
			var live = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
			// Physics only moves each Rigidbody by its velocity. Unlike Unity, there is no
			// gravity, drag or collision and no trigger message, so callers send OnTriggerEnter
			// themselves.
			foreach (var rb in live.OfType<Rigidbody>())
				rb.transform.position += rb.velocity * Time.deltaTime;
			var behaviours = live.OfType<MonoBehaviour>().ToList();
			foreach (var b in behaviours.Where(b => b.on && !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (var message in new[] { "FixedUpdate", "Update" })
				foreach (var b in behaviours.Where(b => b.on && b.started))
					b.Call(message);
			foreach (var r in routines.ToList())
				if (r.owner.gone)
					routines.Remove(r);
				else if (r.at <= Time.time)
					Step(r);
		}

		internal static void Step(Routine r)
		{
			if (r.steps.MoveNext())
				r.at = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
			else
				routines.Remove(r);
		}

		/// <summary>Empties the engine for a new run in the same process.</summary>
		public static void Reset()
		{
			GameObject.all.Clear();
			routines.Clear();
			Input.pressed.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Application.loadedLevel = 0;
		}
	}

	public sealed class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI));
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => MathF.Sqrt(Dot(this, this));
		public static float Magnitude(Vector3 v) => v.magnitude;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	/// <summary>A rotation, kept as its Euler angles in degrees, each from 0 to 360.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();

		public static Quaternion Euler(Vector3 degrees) => new Quaternion { eulerAngles = new Vector3(Wrap(degrees.x), Wrap(degrees.y), Wrap(degrees.z)) };

		static float Wrap(float degrees) => (degrees % 360 + 360) % 360;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction * (1 / direction.magnitude);
		}
	}

	public struct RaycastHit
	{
		public float distance;
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag, angularDrag;
		public Vector3 position => transform.position;
	}

	/// <summary>A sphere of radius around its transform.</summary>
	public class Collider : Component
	{
		/// <summary>
		/// Unlike Unity, where Collider is abstract and cannot be added itself, this one can be
		/// added and is always a sphere of this radius.
		/// </summary>
		public float radius = 0.5f;

		/// <summary>Hits where the ray enters the sphere.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 toOrigin = ray.origin - transform.position;
			float b = Vector3.Dot(toOrigin, ray.direction);
			float d = b * b - Vector3.Dot(toOrigin, toOrigin) + radius * radius;
			if (d < 0)
				return false;
			hitInfo.distance = -b - MathF.Sqrt(d);
			return hitInfo.distance >= 0 && hitInfo.distance <= maxDistance;
		}
	}

	public class Light : Component
	{
		public float intensity = 1;
	}

	public class AudioSource : Component
	{
		public bool mute;
	}

	public class HideInInspector : Attribute
	{
	}

	public enum KeyCode { K, L, O, P }

	public static class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		/// <summary>True in the one frame after the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>
	/// Kept in a small file of key=value lines, as on a device: its path is in PLAYERPREFS_FILE, else
	/// playerprefs.txt in the working directory.
	/// </summary>
	public static class PlayerPrefs
	{
		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

		static Dictionary<string, string> Load() => File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		/// <summary>
		/// Each set rewrites the whole file at once, while Unity holds changes in memory until
		/// PlayerPrefs.Save or a normal quit.
		/// </summary>
		static void Set(string key, IFormattable value)
		{
			var values = Load();
			values[key] = value.ToString(null, CultureInfo.InvariantCulture);
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt(string key, int defaultValue) =>
			Load().TryGetValue(key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue) =>
			Load().TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
	}

	public static class Application
	{
		public static int loadedLevel;

		/// <summary>Destroys every root object not kept by DontDestroyOnLoad; the level itself is another scene, not written.</summary>
		public static void LoadLevel(int index)
		{
			// The roots go at once, during the caller's own call, whereas Unity replaces the scene
			// at the end of the frame.
			foreach (var g in GameObject.all.Where(g => g.transform.parent == null && !g.kept && !g.isPrefab).ToList())
				Object.DestroyImmediate(g);
			loadedLevel = index;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		public float value;
	}
}
