// Stand-in for the Unity engine (not Unity): the frame loop the engine runs, coroutines, time,
// and the few application services the scripts call. Engine.Frame and Engine.Run are for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool inFixedStep;
		static bool running, sweeping, again;
		static float fixedTime;
		static List<Routine> routines = new List<Routine>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
		}

		// Unloads the scene, for a host or test that builds it again.
		public static void Clear()
		{
			foreach (MonoBehaviour m in Scripts(m => true))
				m.Send("OnDisable");
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			running = false;
			fixedTime = 0;
			Time.timeScale = 1;
			Physics2D.Clear();
			Input.Clear();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f; t += Time.frameLength)
				Frame();
		}

		// One frame: fixed steps with physics, Update, coroutines, LateUpdate, then the destroys.
		public static void Frame()
		{
			running = true;
			Input.NextFrame();
			Sweep();
			List<MonoBehaviour> fresh;
			while ((fresh = Scripts(m => !m.started)).Count > 0)
				foreach (MonoBehaviour m in fresh)
				{
					m.started = true;
					m.Send("Start");
				}
			fixedTime += Time.frameLength * Time.timeScale;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				inFixedStep = true;
				Each("FixedUpdate");
				Physics2D.Step();
				inFixedStep = false;
			}
			Each("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if ((r.wait -= Time.deltaTime) <= 0 && !Advance(r))
					routines.Remove(r);
			}
			Each("LateUpdate");
			foreach (Object o in destroyQueue.ToArray())
				Remove(o);
			destroyQueue.Clear();
		}

		static List<MonoBehaviour> Scripts(Predicate<MonoBehaviour> match)
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour m && m.running && !m.destroyed && match(m))
						found.Add(m);
			return found;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour m in Scripts(m => m.started))
				if (m.running && !m.destroyed)
					m.Send(message);
		}

		// Awake when an object is first active, then OnEnable and OnDisable as it turns on and off.
		internal static void Sweep()
		{
			if (!running)
				return;
			if (sweeping)
			{
				again = true;
				return;
			}
			sweeping = true;
			try
			{
				do
				{
					again = false;
					foreach (GameObject go in objects.ToArray())
					{
						bool active = go.activeInHierarchy;
						foreach (Component c in go.components.ToArray())
						{
							if (!(c is MonoBehaviour m) || m.destroyed)
								continue;
							if (active && !m.awoken)
							{
								m.awoken = true;
								m.Send("Awake");
							}
							bool on = active && m.enabled && m.awoken;
							if (on != m.running)
							{
								m.running = on;
								m.Send(on ? "OnEnable" : "OnDisable");
							}
						}
					}
				} while (again);
			}
			finally
			{
				sweeping = false;
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Advance(r))
				routines.Add(r);
		}

		static bool Advance(Routine r)
		{
			if (!r.body.MoveNext())
				return false;
			r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
			return true;
		}

		static void Remove(Object o)
		{
			if (o is GameObject go)
			{
				go.transform.SetParent(null);
				Forget(go);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static void Forget(GameObject go)
		{
			foreach (Transform child in go.transform)
				Forget(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			objects.Remove(go);
		}

		// Copies an object with its children and components; fields that point into the
		// original's hierarchy point into the copy.
		internal static GameObject Clone(GameObject original, Vector3? position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map);
			foreach (Object o in map.Values)
				if (o is Component c)
					for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							Object value = f.GetValue(c) as Object;
							if (!ReferenceEquals(value, null) && map.ContainsKey(value))
								f.SetValue(c, map[value]);
						}
			// The copy is always switched on here, unlike Unity's Instantiate, which keeps the
			// original's own active flag.
			copy.transform.parentTransform = null;
			copy.transform.localPosition = position ?? original.transform.position;
			copy.name = original.name + "(Clone)";
			copy.SetActive(true);
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = (GameObject)original.ShallowCopy();
			copy.components = new List<Component>();
			map[original] = copy;
			objects.Add(copy);
			foreach (Component c in original.components)
				map[c] = copy.Attach(c.Copy());
			foreach (Transform child in original.transform)
				copy.transform.children.Add(Copy(child.gameObject, map).transform);
			return copy;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;

		internal static float frameLength
		{
			// Every frame lasts exactly 1/targetFrameRate seconds (60 when the rate is 0 or less),
			// about 0.0167 s at 60. In Unity, frame time is measured instead.
			get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
		}

		// Scaled by timeScale; the fixed step inside FixedUpdate.
		public static float deltaTime
		{
			get { return Engine.inFixedStep ? fixedDeltaTime : frameLength * timeScale; }
		}
	}

	public static class Application
	{
		/// <summary>
		/// Starts at 60 here; Unity's default is -1, meaning the platform's own rate.
		/// </summary>
		public static int targetFrameRate = 60;

		public static void OpenURL(string url)
		{
			// Only prints the link, where Unity would hand it to the system to open.
			Console.WriteLine("open url: " + url);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 screen, unlike Unity, which reports the real display or window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("log: " + message);
		}
	}
}
