// Stand-in for the Unity engine (not rebuilt): game objects and their components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool keepOnLoad;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true)
		{
		}

		GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (register)
				Engine.Activate(this);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find(string name)
		{
			// The whole name is compared, so a hierarchy path such as "Parent/Child", which
			// Unity's Find resolves, matches nothing here.
			return Engine.objects.Find(go => go.name == name && !go.destroyed);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(need.m_Type0) == null)
					AddComponent(need.m_Type0);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (inScene && !Engine.building)
				Engine.Awake(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type && !c.destroyed);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		/// <summary>Calls the method of that exact name on every script of the object; no receiver, nothing happens.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed)
					continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				// A script without the method is skipped without a word, whereas Unity by default
				// logs an error when a message finds no receiver.
				if (m != null)
					Engine.Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name, false);
			copy.tag = tag;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components) {
				if (c is Transform)
					continue;
				Component clone = c.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			copy.transform.parent = parent;
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Clone()
		{
			Component c = (Component)MemberwiseClone();
			c.destroyed = false;
			return c;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		Vector3 _position;

		/// <summary>The world position; children move along with it.</summary>
		public Vector3 position {
			get { return _position; }
			set {
				// Only the change of position reaches the children; a parent's rotation and
				// localScale do not carry over to them as they do in Unity.
				Vector3 by = new Vector3(value.x - _position.x, value.y - _position.y, value.z - _position.z);
				_position = value;
				foreach (Transform child in children)
					child.position = child.position + by;
			}
		}
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			position = position + new Vector3(x, y, z);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(System.Collections.IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Engine.Out.WriteLine(message);
		}

		internal override Component Clone()
		{
			MonoBehaviour b = (MonoBehaviour)base.Clone();
			b.awoken = false;
			b.started = false;
			return b;
		}
	}
}
