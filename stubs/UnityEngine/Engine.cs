// Stand-in for Unity (UnityEngine): the player loop, object registry, messages and coroutines, written for
// this project. The host program (play/, or a test) builds the scenes and calls Engine.Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> behaviours = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static double fixedAccumulator;
		internal static int pendingLevel = -1;

		// Builds scene n after Application.LoadLevel(n) has cleared the old one.
		public static Action<int> SceneBuilder;
		// Every exception a script threw inside a message, as Unity would log it.
		public static readonly List<Exception> Errors = new List<Exception>();

		// Forgets every object and all time, input and GUI state, as at a new start of the program.
		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			Errors.Clear();
			pendingLevel = -1;
			fixedAccumulator = 0;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
			Camera.Reset();
			PlayerPrefs.Reload();
			Resources.Reset();
			Application.loadedLevel = 0;
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		internal static Type FindType(string name, bool required = true)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t;
				try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)); }
				catch (ReflectionTypeLoadException) { continue; }
				if (t != null) return t;
			}
			if (required) throw new ArgumentException("no component type named " + name);
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			Component c = Attach(go, type);
			if (!go.isAsset && go.activeInHierarchy && c is MonoBehaviour) Wake((MonoBehaviour)c);
			return c;
		}

		// A new component of the type on go, known to the loop, the physics and the cameras.
		static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			if (c is Behaviour) behaviours.Add(c);
			if (c is Collider) Physics.Add((Collider)c);
			if (c is Camera) Camera.Add((Camera)c);
			return c;
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled) Send(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (go.isAsset) return;
			bool on = go.activeInHierarchy;
			foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour), true))
			{
				MonoBehaviour b = (MonoBehaviour)c;
				if (!b.gameObject.activeInHierarchy) continue;
				if (on && !b.awoken) Wake(b);
			}
			// An animation set to play automatically starts its clip when its object becomes active.
			if (on)
				foreach (Animation a in go.GetComponentsInChildren<Animation>())
					if (a.playAutomatically && a.enabled) a.Play();
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || !m.awoken || !b.gameObject.activeInHierarchy) return;
			Send(m, b.enabled ? "OnEnable" : "OnDisable");
		}

		internal static void QueueDestroy(Object obj, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform c in go.transform.children.ToArray()) DestroyNow(c.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.transform.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = (Component)obj;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			MonoBehaviour m = comp as MonoBehaviour;
			if (m != null && m.awoken)
			{
				if (m.enabled && m.gameObject.activeInHierarchy) Send(m, "OnDisable");
				Send(m, "OnDestroy");
			}
			comp.destroyed = true;
			comp.gameObject.components.Remove(comp);
			behaviours.Remove(comp);
			if (comp is Collider) Physics.Remove((Collider)comp);
			coroutines.RemoveAll(r => r.owner == comp);
		}

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			methodCache[key] = m;
			return m;
		}

		internal static bool Has(Component c, string name, int args = 0) { return c is MonoBehaviour && FindMethod(c.GetType(), name, args) != null; }

		// Calls a script's message method, if it has one; an exception is logged, as Unity does, and the loop goes on.
		internal static object Send(Component c, string name, params object[] args)
		{
			if (!(c is MonoBehaviour) || c.destroyed) return null;
			MethodInfo m = FindMethod(c.GetType(), name, args.Length);
			if (m == null) return null;
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator) return StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
				return r;
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Console.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine, owner = owner };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}


		// Runs a coroutine to its next yield and notes what it waits on.
		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				Errors.Add(e);
				Console.WriteLine("Exception in coroutine of " + co.owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more) { co.done = true; return; }
			object y = co.routine.Current;
			if (y is WaitForSeconds) co.waitingOn = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) co.waitingOn = StartCoroutine(co.owner, (IEnumerator)y);
			else co.waitingOn = y;
		}

		static bool Ready(Coroutine co)
		{
			if (co.waitingOn is float) return Time.time >= (float)co.waitingOn - 1e-4f;
			if (co.waitingOn is Coroutine) return ((Coroutine)co.waitingOn).done;
			return true;
		}

		static bool Live(Component c)
		{
			return !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.isAsset && ((Behaviour)c).enabled;
		}

		static void Call(string name, params object[] args)
		{
			foreach (Component c in behaviours.ToArray())
				if (c is MonoBehaviour && Live(c) && ((MonoBehaviour)c).started) Send(c, name, args);
		}

		// One frame of the player loop: Start, FixedUpdate and physics, Update, coroutines, LateUpdate,
		// OnGUI once per GUI event, then destruction and scene loading at the end of the frame.
		public static void Frame()
		{
			Time.BeginFrame();
			foreach (Component c in behaviours.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && Live(m) && m.awoken && !m.started)
				{
					m.started = true;
					Send(m, "Start");
					Physics.Started(m);
				}
			}
			fixedAccumulator += FrameStep * Time.timeScale;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Call("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
				Time.fixedTime += Time.fixedDeltaTime;
			}
			Call("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed) { coroutines.Remove(co); continue; }
				if (!co.owner.gameObject.activeInHierarchy || !Ready(co)) continue;
				Step(co);
				if (co.done) coroutines.Remove(co);
			}
			Call("LateUpdate");
			foreach (Event e in Input.GuiEvents())
			{
				Event.current = e;
				GUI.Reset();
				Call("OnGUI");
			}
			Event.current = null;
			EndFrame();
			Input.EndFrame();
		}

		static void EndFrame()
		{
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
				if (d.Value <= Time.time + 1e-4f)
				{
					pendingDestroy.Remove(d);
					if (d.Key) DestroyNow(d.Key);
				}
			if (pendingLevel < 0) return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in SceneObjects())
				if (g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
			Application.loadedLevel = level;
			if (SceneBuilder != null) SceneBuilder(level);
		}

		// Copies an object with its children and components; references inside the copied tree point at the copies.
		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map.ToList())
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			if (copy.activeInHierarchy) ActiveChanged(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name, false);
			map[src] = g;
			map[src.transform] = g.transform;
			g.placeholder = src.placeholder;
			g.tag = src.tag;
			g.layer = src.layer;
			g.activeSelf = src.activeSelf;
			if (parent != null) g.transform.parent = parent;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = Attach(g, c.GetType());
			foreach (Transform ch in src.transform.children) CopyTree(ch.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "owner" || f.Name == "awoken" || f.Name == "started" || f.Name == "instanceId" || f.IsInitOnly && f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object n; return map.TryGetValue(o, out n) ? n : o; }
			Array a = v as Array;
			if (a != null && (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()) || a.GetType().GetElementType().IsValueType))
			{
				Array c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
				return c;
			}
			return v;
		}

		// Message to the scripts of a GameObject, for physics events.
		internal static void Notify(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && Live(c)) Send(c, name, arg);
		}
	}
}
