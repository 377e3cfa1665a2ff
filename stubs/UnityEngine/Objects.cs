// Stand-in for the Unity engine (namespace UnityEngine), not Unity's code: its object model, with only the
// members that the game's scripts, play/ and tests call. Engine.cs runs it; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only a GameObject can be cloned here; a component throws on the cast, unlike Unity,
		/// which clones its object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			return Engine.Clone(source, source.transform.position, source.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public int layer;
		public string tag = "Untagged";
		public bool active = true;

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = new Transform();
			Engine.Attach(this, transform);
		}

		public bool activeInHierarchy
		{
			get { return active && ((object)transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return InChildren<T>().FirstOrDefault();
		}

		// Depth first, this object first, active objects only.
		internal IEnumerable<T> InChildren<T>() where T : Component
		{
			if (!active)
				return Enumerable.Empty<T>();
			return components.OfType<T>().Concat(transform.children.ToList().SelectMany(c => c.gameObject.InChildren<T>()));
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!components.Any(c => required.type.IsInstanceOfType(c)))
					AddComponent(required.type);
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			Engine.Attach(this, component);
			return component;
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.InChildren<T>().ToArray();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>
		/// Returns nothing, unlike Unity, which returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}
	}

	public class ScriptableObject : Object
	{
	}

	/// <summary>
	/// No rotation is applied: the world position is the parent's position plus the parent's world
	/// scale times localPosition.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		internal Vector3 lossyScale
		{
			get { return (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = (object)parentTransform == null ? value : Vector3.Unscale(value - parentTransform.position, parentTransform.lossyScale); }
		}

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}

		internal void SetParent(Transform value)
		{
			if ((object)parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		public int GetChildCount()
		{
			return children.Count;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
