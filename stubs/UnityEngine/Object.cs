// Stand-in for the Unity engine (not Unity): objects, components and the scene hierarchy,
// with only the members the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b)
				return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && !this;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.destroyQueue.Add(obj);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be cloned here, and a component argument throws
			// InvalidCastException; Unity clones the component's whole object and returns the
			// copy's component.
			return (T)(Object)Engine.Clone((GameObject)(Object)original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation is ignored; Unity applies it to the clone.
			return Engine.Clone((GameObject)original, position);
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			foreach (GameObject go in Engine.objects)
			{
				T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
				if (found != null)
					return found;
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		// A RectTransform among the types makes the transform a RectTransform, as in Unity.
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Other listed types are not added, unlike Unity, which adds a component of each type.
			Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			Engine.Sweep();
		}

		internal T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			if (component is Transform t)
				transform = t;
			return component;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = Attach(new T());
			Engine.Sweep();
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T found && !c.destroyed)
					return found;
			return null;
		}

		// Searches this object and its active children, as Unity does by default.
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy)
				return null;
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity also accepts a slash-separated path here.
			return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		// Sends a message to every script on this object.
		internal void Send(string message, object arg)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m)
					m.Send(message, arg);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}

		internal virtual Component Copy()
		{
			return (Component)ShallowCopy();
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set { on = value; Engine.Sweep(); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, running;
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = copy.running = false;
			return copy;
		}

		// Messages are found by name, as Unity does.
		internal void Send(string message, object arg = null)
		{
			MethodInfo method;
			if (!messages.TryGetValue((GetType(), message), out method))
			{
				for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, Any | BindingFlags.DeclaredOnly);
				messages[(GetType(), message)] = method;
			}
			if (method != null)
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { arg });
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Any).Invoke(this, null));
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			// Sums parent offsets only; Unity's world position also applies each parent's rotation
			// and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		// Keeps the world position.
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			position = world;
			Engine.Sweep();
		}

		// An "a/b/c" path, inactive children too.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public void Rotate(float x, float y, float z)
		{
			eulerAngles += new Vector3(x, y, z);
		}

		internal override Component Copy()
		{
			Transform copy = (Transform)base.Copy();
			copy.children = new List<Transform>();
			return copy;
		}
	}

	public class RectTransform : Transform
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent adds nothing extra, unlike Unity, which adds the
		/// required component too.
		/// </summary>
		public RequireComponent(Type type)
		{
		}
	}
}
