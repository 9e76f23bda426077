// The host's side of the Unity stand-in: what the Unity player does around the scripts. A host
// registers a scene builder under a name, loads it and runs frames; activation messages,
// Instantiate, Destroy and coroutines go through here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class SceneHost
	{
		internal class Routine
		{
			public MonoBehaviour owner;

			public IEnumerator body;

			public float wakeAt;

			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();

		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();

		private static readonly List<Routine> routines = new List<Routine>();

		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		private static bool building;

		private static int frameCount;

		internal static string pendingLoad;

		public static void Register(string name, Action build) => scenes[name] = build;

		// Destroys every object of the current scene, builds the named one with no messages sent, then
		// wakes what is active.
		public static void Load(string name)
		{
			pendingLoad = null;
			foreach (GameObject root in objects.Where(g => g.transform.parent == null).ToList())
			{
				DestroyNow(root);
			}
			destroys.Clear();
			routines.Clear();
			// Unity sends Awake and OnEnable as each object of a loading scene comes up; here they
			// wait until the whole scene is built.
			building = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject g in objects.Where(g => g.activeInHierarchy).ToList())
			{
				Wake(g);
			}
		}

		/// <summary>
		/// Unlike Unity, a frame sends no FixedUpdate and runs no physics, so OnTriggerEnter
		/// arrives only when something sends it, as the host's Touch does.
		/// </summary>
		public static void Frame()
		{
			if (pendingLoad != null)
			{
				Load(pendingLoad);
			}
			frameCount++;
			// Each frame counts as a thirtieth of a second times timeScale, where Unity measures
			// the real frame time.
			Time.deltaTime = Time.timeScale / 30f;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Running().Where(b => !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			foreach (MonoBehaviour b in Running().Where(b => b.started))
			{
				b.Send("Update");
			}
			foreach (Routine r in routines.ToList())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(r);
				}
				else if (r.frame < frameCount && Time.time >= r.wakeAt)
				{
					routines.Remove(r);
					Step(r);
				}
			}
			foreach (MonoBehaviour b in Running().Where(b => b.started))
			{
				b.Send("LateUpdate");
			}
			foreach (var due in destroys.Where(d => d.at <= Time.time).ToList())
			{
				destroys.Remove(due);
				DestroyNow(due.obj);
			}
		}

		// Checked as each one comes up, so what a script switches off earlier in the loop is skipped.
		private static IEnumerable<MonoBehaviour> Running() => objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);

		internal static IEnumerable<GameObject> Tree(GameObject root) => new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		internal static void Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
				{
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return;
			}
			// Only WaitForSeconds delays here; any other yielded value, a nested IEnumerator
			// included, resumes on the next frame, whereas Unity waits for a yielded coroutine to
			// finish.
			r.wakeAt = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
			r.frame = frameCount;
			routines.Add(r);
		}

		internal static void Message(MonoBehaviour b, string methodName)
		{
			if (!building)
			{
				b.Send(methodName);
			}
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (building)
			{
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				b.Send("Awake");
			}
			if (b.enabled)
			{
				b.Send("OnEnable");
			}
		}

		private static void Wake(GameObject g)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
			{
				Wake(b);
			}
		}

		private static void Sleep(GameObject g)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
			{
				Message(b, "OnDisable");
			}
		}

		// Applies a change to the hierarchy and sends OnEnable or OnDisable where activity changed.
		internal static void Change(GameObject root, Action change)
		{
			List<GameObject> before = Tree(root).Where(g => g.activeInHierarchy).ToList();
			change();
			foreach (GameObject g in Tree(root).ToList())
			{
				if (g.activeInHierarchy && !before.Contains(g))
				{
					Wake(g);
				}
				else if (!g.activeInHierarchy && before.Contains(g))
				{
					Sleep(g);
				}
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (!obj)
			{
				return;
			}
			if (obj is GameObject g)
			{
				List<GameObject> tree = Tree(g).ToList();
				foreach (GameObject active in tree.Where(t => t.activeInHierarchy).ToList())
				{
					Sleep(active);
				}
				g.transform.parentTransform?.children.Remove(g.transform);
				foreach (GameObject t in tree)
				{
					t.destroyed = true;
					t.components.ForEach(c => c.destroyed = true);
					objects.Remove(t);
				}
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b && b.enabled && b.gameObject.activeInHierarchy)
				{
					Message(b, "OnDisable");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		// Copies the object with its children and components; references into the copied hierarchy
		// are pointed at the copies.
		internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(original, null, map);
			foreach (Component c in map.Values.OfType<Component>())
			{
				Remap(c, map);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject g in Tree(copy).Where(g => g.activeInHierarchy).ToList())
			{
				Wake(g);
			}
			return copy;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			copy.transform.parentTransform = parent;
			parent?.children.Add(copy.transform);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.rotation = source.transform.rotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				var clone = (Component)c.CloneFields();
				if (clone is MonoBehaviour b)
				{
					b.awoken = false;
					b.started = false;
				}
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		private static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out Object mapped))
					{
						f.SetValue(c, mapped);
					}
					else if (value is Object[] array)
					{
						var remapped = (Object[])array.Clone();
						for (int i = 0; i < remapped.Length; i++)
						{
							if (remapped[i] is Object e && map.TryGetValue(e, out Object m))
							{
								remapped[i] = m;
							}
						}
						f.SetValue(c, remapped);
					}
				}
			}
		}
	}
}
