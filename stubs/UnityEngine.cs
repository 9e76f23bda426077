// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio, UnityEngine.Events): only the types
// and members that the GrassCut scripts, host/ and tests/ call, with the runtime behaviour the scripts
// rely on. No rendering, physics or audio device. The frame loop and scene loading are in SceneHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine.Audio
{
}

namespace UnityEngine.Events
{
	public class UnityEvent<T0>
	{
		private readonly List<Action<T0>> listeners = new List<Action<T0>>();

		public void AddListener(Action<T0> call) => listeners.Add(call);

		public void Invoke(T0 arg0)
		{
			foreach (Action<T0> call in listeners.ToList())
			{
				call(arg0);
			}
		}
	}
}

namespace UnityEngine
{
	public class Object
	{
		public string name;

		internal bool destroyed;

		private static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		// A destroyed object equals null and is false, as in Unity.
		public static implicit operator bool(Object o) => Alive(o);

		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

		public override int GetHashCode() => base.GetHashCode();

		internal Object CloneFields() => (Object)MemberwiseClone();

		/// <summary>
		/// The copy keeps the original's name, where Unity's instance gets "(Clone)" appended.
		/// </summary>
		public static GameObject Instantiate(GameObject original) => SceneHost.Copy(original, original.transform.position, original.transform.rotation);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => SceneHost.Copy(original, position, rotation);

		// Components of the objects active in the hierarchy, oldest object first.
		public static T[] FindObjectsOfType<T>() where T : Component => SceneHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToArray();

		public static void Destroy(Object obj, float t = 0f) => SceneHost.destroys.Add((obj, Time.time + t));
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";

		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; }

		public GameObject gameObject => this;

		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			SceneHost.objects.Add(this);
		}

		public void SetActive(bool value) => SceneHost.Change(this, () => activeSelf = value);

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			var component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy)
			{
				SceneHost.Wake(behaviour);
			}
			return component;
		}

		/// <summary>
		/// A method that no behaviour has is skipped in silence, while Unity's SendMessage by
		/// default logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				behaviour.Send(methodName, value);
			}
		}

		/// <summary>
		/// The name is matched whole; Unity's Find treats a name with slashes as a path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) => SceneHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		/// <summary>
		/// An unknown tag gives null in this stub, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => SceneHost.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				if (gameObject.activeInHierarchy && this is MonoBehaviour behaviour)
				{
					SceneHost.Message(behaviour, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;

		internal bool started;

		public void StartCoroutine(IEnumerator routine) => SceneHost.Step(new SceneHost.Routine { owner = this, body = routine });

		// Calls the named method, private ones too, as Unity's messages do.
		internal void Send(string methodName, object value = null)
		{
			var method = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (method == null)
			{
				return;
			}
			try
			{
				object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine)
				{
					StartCoroutine(routine);
				}
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;

		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;

		// Rotation is kept, not applied.
		public Quaternion rotation = Quaternion.identity;

		public Quaternion localRotation
		{
			get => rotation;
			set => rotation = value;
		}

		public Transform parent => parentTransform;

		public int childCount => children.Count;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			SceneHost.Change(gameObject, () =>
			{
				parentTransform?.children.Remove(this);
				parentTransform = newParent;
				newParent?.children.Add(this);
			});
			position = world;
		}
	}

	public struct Vector3
	{
		public float x;

		public float y;

		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x;

		public float y;

		public float z;

		public float w;

		public static Quaternion identity => new Quaternion { w = 1f };

		// Z, then X, then Y, as Unity composes Euler angles.
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Math.PI / 360, hy = y * Math.PI / 360, hz = z * Math.PI / 360;
			double cx = Math.Cos(hx), sx = Math.Sin(hx), cy = Math.Cos(hy), sy = Math.Sin(hy), cz = Math.Cos(hz), sz = Math.Sin(hz);
			return new Quaternion
			{
				x = (float)(sx * cy * cz + cx * sy * sz),
				y = (float)(cx * sy * cz - sx * cy * sz),
				z = (float)(cx * cy * sz - sx * sy * cz),
				w = (float)(cx * cy * cz + sx * sy * sz)
			};
		}
	}

	public static class Mathf
	{
		// Halves round to even, as in Unity.
		public static int RoundToInt(float f) => (int)Math.Round(f);

		public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
	}

	public static class Random
	{
		private static readonly System.Random source = new System.Random();

		public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : source.Next(minInclusive, maxExclusive);

		/// <summary>
		/// NextDouble stays below 1, so the maximum itself is never returned, though Unity's float
		/// Range can return it.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static float timeScale { get; set; } = 1f;
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }

		public static void LoadLevel(string name) => SceneHost.pendingLoad = name;
	}

	// Kept across runs in PlayerPrefs.txt in the working directory, one "kind<TAB>key<TAB>value" a line.
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";

		private static Dictionary<string, object> values;

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					foreach (string[] line in File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('\t', 3)) : Enumerable.Empty<string[]>())
					{
						values[line[1]] = line[0] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture) : line[2];
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

		public static void SetInt(string key, int value) => Values[key] = value;

		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static void SetString(string key, string value) => Values[key] = value;

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void DeleteAll() => values = new Dictionary<string, object>();

		/// <summary>
		/// Unity also writes prefs when the application quits; here only a call to Save reaches the
		/// file.
		/// </summary>
		public static void Save() => File.WriteAllLines(FileName, Values.Select(p => (p.Value is int ? "int\t" : "string\t") + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogException(Exception exception) => Console.WriteLine(exception);
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;

		public bool isKinematic;
	}

	public class Animator : Behaviour
	{
	}

	public class Collider : Component
	{
	}

	public class ParticleSystem : Component
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public float volume = 1f;

		public float pitch = 1f;

		public bool loop;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, even for a clip that does not loop, whereas Unity's
		/// turns false when such a clip ends.
		/// </summary>
		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;
	}

	public class TextAsset : Object
	{
		public string text { get; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public static class Resources
	{
		// Reads Resources/<path>.txt beside the program.
		public static T Load<T>(string path) where T : Object
		{
			// Only TextAsset loads, from a .txt file; any other type gives null, while Unity's
			// Resources.Load returns assets of any type.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return typeof(T) == typeof(TextAsset) && File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) : null;
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class HideInInspectorAttribute : Attribute
	{
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}
}
