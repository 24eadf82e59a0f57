// Stand-in for the Unity engine, not its code: objects, components, scripts and transforms with
// Unity's activation, null and copy rules, written for the scripts in src/ to run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string object_name;
		public virtual string name { get { return object_name; } set { object_name = value; } }

		// Unity's null rule: a destroyed object compares equal to null.
		static bool Gone(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Gone(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			go.transform.root.gameObject.kept = true;
		}
		public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Engine.Instantiate(original, t => { t.position = position; t.rotation = rotation; });
		}
		/// <summary>Every loaded object of the type, inactive ones too when asked.</summary>
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects)
			{
				if (includeInactive || go.activeInHierarchy)
				{
					found.AddRange(go is T self ? new[] { self } : go.GetComponents<T>());
				}
			}
			return found.ToArray();
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == active)
			{
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			Engine.Changed(this, was);
		}

		T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			T component = Attach((T)Activator.CreateInstance(typeof(T), true));
			if (activeInHierarchy)
			{
				Engine.Wake(this);
			}
			return component;
		}

		internal Component AddCopy(Type type) { return Attach((Component)Activator.CreateInstance(type, true)); }

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found && !c.destroyed)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T item && !c.destroyed)
				{
					found.Add(item);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		// The object itself is always searched; its children only while they are active.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Collect(found);
				}
			}
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool is_enabled = true;
		public bool enabled
		{
			get { return is_enabled; }
			set
			{
				is_enabled = value;
				if (this is MonoBehaviour script && gameObject.activeInHierarchy)
				{
					Engine.Switch(script, value);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awake, on, started;
		[NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Engine.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine started_routine = new Coroutine(routine);
			routines.Add(started_routine);
			Engine.Step(this, started_routine);
			return started_routine;
		}

		public void StopCoroutine(Coroutine routine) { routines.Remove(routine); }
	}

	public sealed class Coroutine
	{
		internal readonly IEnumerator body;
		internal double wake_time;
		internal int wake_frame;
		internal bool done;
		internal Coroutine(IEnumerator body) { this.body = body; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parent_transform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		Quaternion local_rotation = Quaternion.identity;

		public Quaternion localRotation { get { return local_rotation; } set { local_rotation = value; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform root { get { return parent_transform == null ? this : parent_transform.root; } }

		public Transform parent
		{
			get { return parent_transform; }
			set
			{
				// Keeps the world position, rotation and scale, as Unity does.
				Vector3 world = position, scale = lossyScale;
				Quaternion turn = rotation;
				bool was = gameObject.activeInHierarchy;
				parent_transform?.children.Remove(this);
				parent_transform = value;
				value?.children.Add(this);
				position = world;
				rotation = turn;
				Vector3 above = value == null ? new Vector3(1f, 1f, 1f) : value.lossyScale;
				localScale = new Vector3(Ratio(scale.x, above.x), Ratio(scale.y, above.y), Ratio(scale.z, above.z));
				Engine.Changed(gameObject, was);
			}
		}

		static float Ratio(float a, float b) { return b == 0f ? a : a / b; }

		public Vector3 lossyScale { get { return parent_transform == null ? localScale : Vector3.Scale(parent_transform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent_transform == null ? localPosition : parent_transform.TransformPoint(localPosition); }
			set { localPosition = parent_transform == null ? value : parent_transform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent_transform == null ? local_rotation : parent_transform.rotation * local_rotation; }
			set { local_rotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
		}

		public Vector3 localEulerAngles { get { return local_rotation.eulerAngles; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localPosition + local_rotation * Vector3.Scale(localScale, point);
			return parent_transform == null ? local : parent_transform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(local_rotation) * ((parent_transform == null ? point : parent_transform.InverseTransformPoint(point)) - localPosition);
			return new Vector3(Ratio(local.x, localScale.x), Ratio(local.y, localScale.y), Ratio(local.z, localScale.z));
		}

		// Moves along the object's own axes.
		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : Attribute { }
}
