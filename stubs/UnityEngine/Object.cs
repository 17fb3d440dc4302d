// Stand-in for the Unity engine (not rebuilt): the base of every engine object.
using System;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = source.Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Activate(copy);
			if (original is GameObject)
				return copy;
			return copy.GetComponent(original.GetType());
		}

		/// <summary>Destroys the object at the end of the frame; a GameObject takes its children along.</summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
				Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.keepOnLoad = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
