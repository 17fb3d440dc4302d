// Stand-in for the Unity engine (not rebuilt): the player loop that runs the scripts of the loaded
// scene, frame by frame, at a fixed step of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float step = 1f / 60f;

		/// <summary>The build's scene list: a name and the builder that lays out its objects.</summary>
		public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static TextWriter Out = Console.Out;
		public static int frameCount;
		public static bool quit;
		internal static bool building;
		public static string loadedLevelName;
		public static int loadedLevel = -1;

		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static object pendingLevel;

		class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public float resumeAt;
			public int steppedFrame;
		}

		/// <summary>Forgets every object, routine and input state and sets the clock to zero.</summary>
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			pendingLevel = null;
			frameCount = 0;
			quit = false;
			building = false;
			loadedLevelName = null;
			loadedLevel = -1;
			Input.Reset();
			GUI.Reset();
		}

		/// <summary>Takes a built object out of the running scene: a prefab that only Instantiate copies.</summary>
		public static GameObject Prefab(GameObject go)
		{
			Deactivate(go);
			return go;
		}

		internal static void Activate(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
			foreach (Transform child in go.transform.children)
				Activate(child.gameObject);
			if (!building)
				AwakeAll(go);
		}

		static void Deactivate(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				Deactivate(child.gameObject);
		}

		static void AwakeAll(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				Awake(c);
			foreach (Transform child in go.transform.children.ToArray())
				AwakeAll(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken)
				return;
			b.awoken = true;
			Invoke(b, "Awake");
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && candidate.GetParameters().Length <= 1) {
							m = candidate;
							break;
						}
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Runs a script method; an exception is printed and the frame goes on, as in the engine.</summary>
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Out.WriteLine("exception in " + target.GetType().Name + "." + m.Name + ": " + e.InnerException);
				return null;
			}
		}

		static void Invoke(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null || m.GetParameters().Length != 0)
				return;
			IEnumerator routine = Call(b, m, null) as IEnumerator;
			if (routine != null)
				StartCoroutine(b, routine);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Advance(r);
		}

		static bool Alive(MonoBehaviour b)
		{
			return !b.destroyed && !b.gameObject.destroyed && b.gameObject.inScene;
		}

		/// <summary>Runs a routine to its next yield: null waits a frame, WaitForSeconds game time,
		/// an IEnumerator runs nested first.</summary>
		static void Advance(Routine r)
		{
			r.steppedFrame = frameCount;
			while (r.stack.Count > 0) {
				IEnumerator top = r.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Out.WriteLine("exception in coroutine of " + r.owner.GetType().Name + ": " + e);
					r.stack.Clear();
					break;
				}
				if (!more) {
					r.stack.Pop();
					continue;
				}
				WaitForSeconds wait = top.Current as WaitForSeconds;
				if (wait != null)
					r.resumeAt = Time.time + wait.seconds;
				else if (top.Current is IEnumerator) {
					r.stack.Push((IEnumerator)top.Current);
					continue;
				}
				return;
			}
			routines.Remove(r);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && Alive((MonoBehaviour)c))
						list.Add((MonoBehaviour)c);
			return list;
		}

		/// <summary>One frame: Start, Update, coroutines, OnGUI, then the destroys and a pending scene load.</summary>
		public static void Frame()
		{
			frameCount++;
			Input.BeginFrame();
			List<MonoBehaviour> list = Behaviours();
			foreach (MonoBehaviour b in list)
				if (!b.started && Alive(b)) {
					b.started = true;
					Invoke(b, "Start");
				}
			foreach (MonoBehaviour b in list)
				if (Alive(b))
					Invoke(b, "Update");
			foreach (Routine r in routines.ToArray())
				if (!Alive(r.owner))
					routines.Remove(r);
				else if (r.steppedFrame != frameCount && Time.time >= r.resumeAt)
					Advance(r);
			GUI.BeginFrame();
			foreach (MonoBehaviour b in Behaviours())
				if (b.started) {
					GUI.BeginScript();
					// Each started script gets one OnGUI call per frame here, while Unity calls
					// OnGUI several times a frame, once for layout and once for each GUI event.
					Invoke(b, "OnGUI");
				}
			foreach (Object o in destroyQueue.ToArray())
				Kill(o);
			destroyQueue.Clear();
			if (pendingLevel != null)
				LoadScene(pendingLevel);
			Input.EndFrame();
		}

		static void Kill(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null) {
				Component c = (Component)o;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				Kill(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			Deactivate(go);
			go.transform.parent = null;
		}

		internal static void RequestLoad(object level)
		{
			pendingLevel = level;
		}

		/// <summary>Unloads every object not kept with DontDestroyOnLoad and builds the scene, by build index or name.</summary>
		public static void LoadScene(object level)
		{
			pendingLevel = null;
			int index = level is int ? (int)level : scenes.FindIndex(s => s.Key == (string)level);
			if (index < 0 || index >= scenes.Count) {
				Out.WriteLine("no scene " + level + " in the build");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.keepOnLoad && go.transform.parent == null && go.inScene)
					Kill(go);
			destroyQueue.Clear();
			loadedLevel = index;
			loadedLevelName = scenes[index].Key;
			Out.WriteLine("load scene " + index + " " + loadedLevelName);
			int first = objects.Count;
			building = true;
			try {
				scenes[index].Value();
			} finally {
				building = false;
			}
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				AwakeAll(go);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Game time is frameCount times the step, so it moves only when Frame runs, whereas
		/// Unity's Time.time follows the real clock.
		/// </summary>
		public static float time { get { return Engine.frameCount * Engine.step; } }
		/// <summary>
		/// Always the same 1/60 s, unlike Unity, where deltaTime is the measured length of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return Engine.step; } }
	}
}
