// Stand-in for the Unity engine's player loop (stand-in only, not a Unity type): Awake, OnEnable,
// Start, FixedUpdate in fixed steps, Update, coroutines, invokes, LateUpdate, OnDisable, OnDestroy,
// destruction at the end of the frame and scene loading through the builders the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal class Invocation { public string method; public float at; public float repeat; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static string pendingScene;

		/// <summary>Unscaled seconds one frame lasts.</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Exceptions thrown by scripts; each is logged and the loop goes on, as in Unity.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }

		/// <summary>Puts a copy of template in the scene under its own name, as a scene's object loads.</summary>
		public static GameObject Place(GameObject template) { return (GameObject)Cloner.Clone(template, null, true); }

		/// <summary>Destroys every object and resets time: a fresh player.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); toDestroy.Clear(); delayedDestroy.Clear(); Errors.Clear();
			pendingScene = null;
			Time.Reset();
			SceneManagement.SceneManager.activeName = "";
		}

		internal static void Register(GameObject g) { if (!objects.Contains(g)) objects.Add(g); }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static void RequestScene(string name) { pendingScene = name; }

		public static void Run(float seconds)
		{
			float end = Time.unscaledTime + seconds - FrameTime * 0.5f;
			do Frame(); while (Time.unscaledTime < end);
		}

		public static void Frame()
		{
			Time.BeginFrame(FrameTime);
			StartNew();
			float frameTime = Time.time;
			Time.inFixedStep = true;
			while (Time.fixedTime + Time.fixedDeltaTime <= frameTime)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in StartNew()) Call(mb, "FixedUpdate");
				Physics.Step();
			}
			Time.inFixedStep = false;
			foreach (MonoBehaviour mb in StartNew()) Call(mb, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in Live()) Call(mb, "LateUpdate");
			EndFrame();
		}

		// Start runs before a component's first FixedUpdate or Update, also for one enabled by
		// another's Start; answers the live components once all have started.
		static List<MonoBehaviour> StartNew()
		{
			List<MonoBehaviour> live = Live();
			List<MonoBehaviour> fresh;
			while ((fresh = live.Where(mb => !mb.started).ToList()).Count > 0)
			{
				foreach (MonoBehaviour mb in fresh)
					if (!mb.started) { mb.started = true; Call(mb, "Start"); }
				live = Live();
			}
			return live;
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToList())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToList())
						if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken) list.Add(mb);
			return list;
		}

		static void RunInvokes()
		{
			foreach (GameObject g in objects.ToList())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
					foreach (Invocation inv in mb.invocations.ToList())
					{
						if (inv.at > Time.time || mb.destroyed) continue;
						if (inv.repeat > 0f) inv.at += inv.repeat; else mb.invocations.Remove(inv);
						Call(mb, inv.method);
					}
			}
		}

		static void RunCoroutines()
		{
			foreach (GameObject g in objects.ToList())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
					foreach (Coroutine c in mb.coroutines.ToList())
						if (!c.done && Ready(c)) Step(c);
			}
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waiting;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is Coroutine other) return other.done;
			if (w is CustomYieldInstruction y) return !y.keepWaiting;
			if (w is AsyncOperation op) return op.isDone;
			// Any other yielded value resumes in the next frame's coroutine pass after Update, so
			// WaitForFixedUpdate and WaitForEndOfFrame resume there too, not after the fixed step
			// or at the end of the frame as in Unity.
			return true;
		}

		internal static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; c.owner.coroutines.Remove(c); return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); c.done = true; c.owner.coroutines.Remove(c); return; }
				if (!more) { c.stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waiting = cur;
				if (cur is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
				if (cur is Coroutine other && other.done) continue;
				return;
			}
		}

		static void EndFrame()
		{
			foreach (var d in delayedDestroy.ToList())
				if (d.Key <= Time.time) { delayedDestroy.Remove(d); toDestroy.Add(d.Value); }
			DestroyPending();
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				foreach (GameObject g in SceneObjects())
					if (g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
				objects.RemoveAll(g => g.destroyed);
				SceneManagement.SceneManager.activeName = scene;
				Action builder;
				if (sceneBuilders.TryGetValue(scene, out builder))
				{
					try { builder(); }
					catch (Exception e) { Report(e); }
				}
				else Debug.LogError("Scene '" + scene + "' couldn't be loaded: no builder is registered for it");
				DestroyPending();
			}
		}

		static void DestroyPending()
		{
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void Destroy(Object o, float delay)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (delay > 0f) { delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, o)); return; }
			if (!o.destroyPending) { o.destroyPending = true; toDestroy.Add(o); }
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Deactivate(g);
				DestroyTree(g);
				if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
				g.transform.parentTransform = null;
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
					mb.coroutines.Clear();
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToList()) DestroyTree(child.gameObject);
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
				if (mb.awoken) { Call(mb, "OnDestroy"); mb.coroutines.Clear(); }
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
		}

		internal static void Activate(GameObject g)
		{
			foreach (Component c in g.components.ToList())
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					if (!mb.awoken) Awaken(mb);
					else if (mb.enabled) Call(mb, "OnEnable");
					if (!g.activeInHierarchy) return;
				}
			foreach (Transform child in g.transform.children.ToList())
				if (child.gameObject.selfActive) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToList())
				if (child.gameObject.selfActive) Deactivate(child.gameObject);
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
				mb.coroutines.Clear();
			}
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable");
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters));
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a method by name, as Unity calls its messages; its result is returned.</summary>
		public static object Call(MonoBehaviour mb, string method)
		{
			MethodInfo m = Methods(mb.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return null;
			object result = Invoke(mb, m, null);
			// Awake and OnEnable that return an IEnumerator are run as coroutines here; Unity runs
			// Start that way but not Awake or OnEnable.
			if (result is IEnumerator routine && (method == "Start" || method == "Awake" || method == "OnEnable"))
				mb.StartCoroutine(routine);
			return result;
		}

		internal static bool Message(MonoBehaviour mb, string method, object value)
		{
			MethodInfo[] candidates = Methods(mb.GetType(), method);
			MethodInfo m = candidates.FirstOrDefault(x => x.GetParameters().Length == 1 &&
				(value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? candidates.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return false;
			object result = Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			if (result is IEnumerator routine) mb.StartCoroutine(routine);
			return true;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}

	static class Cloner
	{
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Transform TransformOf(Object o) { return (o as GameObject)?.transform ?? (o as Component)?.transform; }

		internal static Object Clone(Object original, Transform parent) { return Clone(original, parent, false); }

		internal static Object Clone(Object original, Transform parent, bool keepName)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// An object that is neither a GameObject nor a Component is copied field by field,
				// private and non-serialized fields included, where Unity's Instantiate copies
				// only the data it serializes.
				Object copy = (Object)memberwiseClone.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> copies = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(source, map, copies);
			root.name = keepName ? source.name : source.name + "(Clone)";
			foreach (var pair in copies)
				CopySerialized(pair.Key, pair.Value, map);
			RegisterTree(root);
			root.transform.parentTransform = null;
			if (parent != null) { root.transform.parentTransform = parent; parent.children.Add(root.transform); }
			if (root.activeInHierarchy) PlayerLoop.Activate(root);
			return original is GameObject ? (Object)root : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> copies)
		{
			GameObject g = new GameObject(src.name, true);
			g.selfActive = src.selfActive; g.layer = src.layer; g.tag = src.tag;
			map[src] = g;
			Transform t = g.transform;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			map[src.transform] = t;
			foreach (Component c in src.components.Skip(1))
			{
				if (c.destroyed) continue;
				// As Unity does: a new component whose serialized fields are copied; the rest keep
				// their initial values.
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.owner = g;
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				copies.Add(new KeyValuePair<Component, Component>(c, copy));
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CopyTree(child.gameObject, map, copies);
				cg.transform.parentTransform = t;
				t.children.Add(cg.transform);
			}
			return g;
		}

		static void RegisterTree(GameObject g)
		{
			g.isAsset = false;
			PlayerLoop.Register(g);
			foreach (Transform child in g.transform.children) RegisterTree(child.gameObject);
		}

		/// <summary>As Unity does, serialized fields of a serializable class type are never null.</summary>
		internal static void FillSerializable(Component c)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && f.FieldType.IsClass &&
						!typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(string) && !f.FieldType.IsArray &&
						Serialized(f.FieldType) && f.GetValue(c) == null && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(f.FieldType));
		}

		// Public fields and [SerializeField] ones of a type Unity serializes.
		static void CopySerialized(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !Serialized(f.FieldType))
						continue;
					f.SetValue(to, Map(f.GetValue(from), map, 0));
				}
		}

		static bool Serialized(Type t)
		{
			// Any value type counts as serialized here, while Unity copies only its built-in
			// structs and those marked [Serializable].
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			return t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void FixFields(object o, Dictionary<object, object> map)
		{
			for (Type t = o.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.FieldType.IsPrimitive || f.FieldType == typeof(string) || f.FieldType.IsEnum) continue;
					object v = f.GetValue(o);
					object nv = Map(v, map, 0);
					if (!ReferenceEquals(v, nv)) f.SetValue(o, nv);
				}
		}

		static object Map(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || depth > 8) return v;
			object mapped;
			// A reference already copied in this clone is reused, so two fields that point at one
			// serializable object, list or array still share a single copy; Unity copies each such
			// field by value into its own instance.
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object || v is string || v is Delegate) return v;
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map, depth + 1), i);
				map[v] = a;
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[v] = copy;
				foreach (object e in (IList)v) copy.Add(Map(e, map, depth + 1));
				return copy;
			}
			if (t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(Object).Assembly && !t.FullName.StartsWith("System."))
			{
				object copy = memberwiseClone.Invoke(v, null);
				map[v] = copy;
				FixFields(copy, map);
				return copy;
			}
			return v;
		}
	}
}
