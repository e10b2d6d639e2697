// Stand-in for the Unity engine's player loop, scene loading and serialization: the host side that the
// start (example/) and the tests drive with Frame(). Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal class SceneData
	{
		static int nextHandle = 1;
		public readonly int handle = nextHandle++;
		public string name;
		public int buildIndex = -1;
		public bool isLoaded;
	}

	public static class Engine
	{
		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float rate;
		}

		class PendingLoad
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation operation;
			public int frame;
		}

		public static readonly List<string> Lines = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool Echo = true;
		public static float frameSeconds = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<SceneData> scenes = new List<SceneData>();
		internal static SceneData activeScene;
		internal static SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
		internal static readonly SceneData assetScene = new SceneData { name = "Assets" };
		static SceneData building;
		static List<Component> buildingComponents;

		static readonly List<Component> behaviours = new List<Component>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();

		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly List<string> buildScenes = new List<string>();
		static readonly Dictionary<string, Action> prefabBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		public static int frameCount;
		public static bool quit;

		public static void Print(string line)
		{
			Lines.Add(line);
			if (Echo)
				Console.WriteLine(line);
		}

		/// <summary>Registers the builder of a scene; the order of registration is the build index list.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			if (!sceneBuilders.ContainsKey(name))
				buildScenes.Add(name);
			sceneBuilders[name] = builder;
		}

		/// <summary>Registers the builder of a prefab that Resources.Load or an AssetBundle hands out by path.</summary>
		public static void RegisterPrefab(string path, Action builder)
		{
			prefabBuilders[path] = builder;
		}

		public static IEnumerable<string> SceneNames
		{
			get { return buildScenes.ToArray(); }
		}

		/// <summary>Ends every object, scene, coroutine and pending call, as a new launch of the game does.</summary>
		public static void Reset()
		{
			// Objects are only flagged as destroyed, and no OnDisable or OnDestroy is sent,
			// whereas Unity sends those messages to live behaviours when the player shuts down.
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			foreach (GameObject go in prefabs.Values)
				go.destroyed = true;
			objects.Clear();
			scenes.Clear();
			activeScene = null;
			dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
			behaviours.Clear();
			awoken.Clear();
			started.Clear();
			coroutines.Clear();
			invocations.Clear();
			destroyQueue.Clear();
			pendingLoads.Clear();
			prefabs.Clear();
			Lines.Clear();
			Exceptions.Clear();
			frameCount = 0;
			quit = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Unload();
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return objects.Where(g => !g.destroyed && !g.isAsset).ToArray();
		}

		internal static SceneData NewObjectScene()
		{
			if (building != null)
				return building;
			if (activeScene == null)
			{
				activeScene = new SceneData { name = "Untitled", isLoaded = true };
				scenes.Add(activeScene);
			}
			return activeScene;
		}

		internal static object Create(Type type)
		{
			return Activator.CreateInstance(type, true);
		}

		// ---- messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length)
					.FirstOrDefault();
			}
			methodCache[key] = m;
			return m;
		}

		/// <summary>Calls a message on a component, as Unity calls Awake, Update or a SendMessage target.</summary>
		internal static bool Send(Component target, string name, object arg, bool passArg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
				args = new object[] { passArg ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object result = m.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				// Any message whose method returns an IEnumerator runs here as a coroutine, Awake
				// and Update included, whereas Unity runs Start this way but refuses Awake and
				// Update as coroutines.
				if (routine != null && target is MonoBehaviour)
					StartCoroutine((MonoBehaviour)target, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		/// <summary>Sends a message to every live behaviour, as Unity sends OnLevelWasLoaded or OnApplicationQuit.</summary>
		public static void SendToAll(string name, object arg)
		{
			foreach (Component c in behaviours.ToArray())
			{
				if (!c.destroyed && c.gameObject.activeInHierarchy && ((Behaviour)c).enabled)
					Send(c, name, arg, true);
			}
		}

		// ---- lifecycle

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour)
				behaviours.Add(c);
			if (building != null)
			{
				buildingComponents.Add(c);
				return;
			}
			if (c.gameObject.isAsset)
				return;
			if (c.gameObject.activeInHierarchy)
				Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.destroyed)
				return;
			if (!awoken.Contains(c))
			{
				awoken.Add(c);
				if (c is MonoBehaviour)
					Send(c, "Awake", null, false);
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
			{
				if (c is MonoBehaviour)
					Send(c, "OnEnable", null, false);
			}
		}

		internal static void Activated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				Wake(c);
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !awoken.Contains(c))
					continue;
				if (mb.enabled)
					Send(c, "OnDisable", null, false);
				StopCoroutines(mb, x => true);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject == null || b.gameObject.isAsset || !b.gameObject.activeInHierarchy || !awoken.Contains(b) || !(b is MonoBehaviour))
				return;
			Send(b, b.enabled ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void QueueDestroy(Object obj, float time)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
				{
					if (g.activeInHierarchy)
						Deactivated(g);
				}
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components.ToArray())
						EndComponent(c);
				}
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				// Destroying a Transform is silently ignored here, whereas Unity logs an error
				// that a Transform cannot be destroyed and the GameObject must be destroyed
				// instead.
				if (comp is Transform)
					return;
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && awoken.Contains(comp) && mb.enabled && comp.gameObject.activeInHierarchy)
					Send(comp, "OnDisable", null, false);
				EndComponent(comp);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void EndComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (awoken.Contains(c))
					Send(c, "OnDestroy", null, false);
				StopCoroutines(mb, x => true);
				CancelInvokes(mb, null);
				behaviours.Remove(c);
			}
			awoken.Remove(c);
			started.Remove(c);
			c.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, list);
		}

		// ---- the frame

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.Advance(frameSeconds);
			Input.BeginFrame();
			// An async load whose activation is allowed is applied whole at the start of the first
			// frame after it was queued, and its progress goes straight to 1 when it is done,
			// whereas Unity loads over several frames and holds progress at 0.9 while activation
			// is not allowed.
			foreach (PendingLoad load in pendingLoads.Where(l => l.operation != null && l.operation.allowSceneActivation && l.frame < frameCount).ToArray())
				LoadNow(load);

			foreach (Component c in behaviours.ToArray())
			{
				if (!started.Contains(c) && awoken.Contains(c) && Running(c))
				{
					started.Add(c);
					Send(c, "Start", null, false);
				}
			}
			CallAll("Update");
			ResumeCoroutines(false);
			RunInvokes();
			CallAll("LateUpdate");
			ResumeCoroutines(true);
			foreach (KeyValuePair<Object, float> d in destroyQueue.Where(d => d.Value <= Time.time).ToArray())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			foreach (PendingLoad load in pendingLoads.Take(pendingLoads.FindLastIndex(l => l.operation == null) + 1).ToArray())
				LoadNow(load);
			Input.EndFrame();
		}

		/// <summary>Frames until the given seconds of unscaled time have passed.</summary>
		public static void Wait(float seconds)
		{
			int n = Mathf.CeilToInt(seconds / frameSeconds);
			for (int i = 0; i < n && !quit; i++)
				Frame();
		}

		static bool Running(Component c)
		{
			return !c.destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy;
		}

		static void CallAll(string message)
		{
			foreach (Component c in behaviours.ToArray())
			{
				if (started.Contains(c) && Running(c))
					Send(c, message, null, false);
			}
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || co.done)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			object y = co.routine.Current;
			co.wait = y;
			co.frame = frameCount;
			if (y is WaitForSeconds)
				co.until = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator)
			{
				Coroutine inner = StartCoroutine(co.owner, (IEnumerator)y, null);
				co.wait = inner;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object y = co.wait;
			if (y is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (y is WaitForSeconds)
				return Time.time >= co.until;
			if (y is AsyncOperation)
				return ((AsyncOperation)y).isDone;
			if (y is CustomYieldInstruction)
				return !((CustomYieldInstruction)y).keepWaiting;
			if (y is Coroutine)
				return ((Coroutine)y).done;
			return frameCount > co.frame;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co))
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					coroutines.Remove(co);
					continue;
				}
				if (Ready(co, endOfFrame))
					Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && match(c)).ToArray())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		// ---- Invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invocations.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invocations.ToArray())
			{
				if (!invocations.Contains(inv) || Time.time < inv.time)
					continue;
				if (inv.owner.destroyed)
				{
					invocations.Remove(inv);
					continue;
				}
				if (inv.rate > 0)
					inv.time += inv.rate;
				else
					invocations.Remove(inv);
				if (!inv.owner.gameObject.activeInHierarchy)
					continue;
				if (!Send(inv.owner, inv.method, null, false))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
		}

		// ---- scenes

		internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode, bool async)
		{
			PendingLoad load = new PendingLoad { name = name, mode = mode, frame = frameCount };
			if (async)
				load.operation = new AsyncOperation();
			pendingLoads.Add(load);
			return load.operation;
		}

		static void LoadNow(PendingLoad load)
		{
			pendingLoads.Remove(load);
			if (load.mode == LoadSceneMode.Single)
			{
				foreach (SceneData s in scenes.ToArray())
					Unload(s);
			}
			Build(load.name, load.mode);
			if (load.operation != null)
			{
				load.operation.progress = 1f;
				load.operation.isDone = true;
			}
		}

		internal static void Unload(SceneData s)
		{
			foreach (GameObject go in objects.Where(g => !g.destroyed && g.transform.parent == null && g.sceneData == s).ToArray())
				DestroyNow(go);
			s.isLoaded = false;
			scenes.Remove(s);
			if (activeScene == s)
				activeScene = scenes.FirstOrDefault();
			Print("[scene] unload " + s.name);
		}

		internal static SceneData CreateScene(string name)
		{
			SceneData s = new SceneData { name = name, isLoaded = true, buildIndex = -1 };
			scenes.Add(s);
			return s;
		}

		static void Build(string name, LoadSceneMode mode)
		{
			Action builder;
			sceneBuilders.TryGetValue(name, out builder);
			SceneData s = CreateScene(name);
			s.buildIndex = buildScenes.IndexOf(name);
			if (mode == LoadSceneMode.Single || activeScene == null)
			{
				activeScene = s;
				Time.LevelLoaded();
			}
			Print("[scene] load " + name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
			// With Single mode, LoadNow has already unloaded every scene by this point, so a name
			// with no builder leaves an empty scene of that name with nothing in it, whereas Unity
			// logs the error and keeps the loaded scenes.
			if (builder == null)
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			else
				RunBuilder(s, builder);
			SendToAll("OnLevelWasLoaded", s.buildIndex);
		}

		static List<Component> RunBuilder(SceneData target, Action builder)
		{
			SceneData outerScene = building;
			List<Component> outerList = buildingComponents;
			building = target;
			buildingComponents = new List<Component>();
			List<Component> made = buildingComponents;
			try
			{
				builder();
				foreach (Component c in made.ToArray())
					Wire(c, 0);
			}
			finally
			{
				building = outerScene;
				buildingComponents = outerList;
			}
			if (target != assetScene)
				WakeOrDefer(made);
			return made;
		}

		/// <summary>Wakes what was made, or leaves it to the scene being built around it.</summary>
		static void WakeOrDefer(List<Component> made)
		{
			if (buildingComponents != null)
			{
				buildingComponents.AddRange(made);
				return;
			}
			foreach (Component c in made)
			{
				if (c.gameObject.activeInHierarchy)
					Wake(c);
			}
		}

		// ---- serialized fields

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null || f.Name.Contains("<"))
						continue;
					if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
						yield return f;
				}
			}
		}

		/// <summary>Gives each serialized field the builder left null a blank value, as a scene file would.</summary>
		static void Wire(Component c, int depth)
		{
			if (c is Transform)
				return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(c);
				if (v is Array && Serializable(t.GetElementType()))
				{
					Array a = (Array)v;
					for (int i = 0; i < a.Length; i++)
					{
						if (a.GetValue(i) == null)
							a.SetValue(Activator.CreateInstance(t.GetElementType()), i);
					}
				}
				if (v != null)
					continue;
				// Unlike Unity, where a reference field that the scene leaves unassigned stays
				// null, this makes a blank object, GameObject or component for it, but only two
				// levels deep and not for fields marked HideInInspector.
				if (typeof(Object).IsAssignableFrom(t))
				{
					// A hidden field cannot be set in the editor: the scene holds no reference for it.
					if (depth < 2 && f.GetCustomAttribute<HideInInspector>() == null)
						f.SetValue(c, Blank(t, f.Name, c.gameObject, depth));
				}
				else if (t == typeof(string))
					f.SetValue(c, "");
				else if (t.IsArray)
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || Serializable(t))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		static bool Serializable(Type t)
		{
			return t != null && t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.GetCustomAttribute<SerializableAttribute>() != null && t.GetConstructor(Type.EmptyTypes) != null;
		}

		static Object Blank(Type t, string fieldName, GameObject owner, int depth)
		{
			if (t == typeof(GameObject))
			{
				GameObject go = new GameObject(fieldName);
				go.transform.SetParent(owner.transform, false);
				return go;
			}
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
					return null;
				GameObject go = new GameObject(fieldName);
				go.transform.SetParent(owner.transform, false);
				Component c = go.AddComponent(t);
				Wire(c, depth + 1);
				return c;
			}
			if (t == typeof(Texture) || t == typeof(Object))
				t = typeof(Texture2D);
			if (t.IsAbstract)
				return null;
			Object o = (Object)Create(t);
			o.name = fieldName;
			return o;
		}

		// ---- prefabs and Instantiate

		internal static GameObject Prefab(string path)
		{
			GameObject go;
			if (prefabs.TryGetValue(path, out go) && go)
				return go;
			Action builder;
			if (!prefabBuilders.TryGetValue(path, out builder))
				return null;
			int before = objects.Count;
			RunBuilder(assetScene, builder);
			go = objects.Skip(before).FirstOrDefault(g => g.transform.parent == null);
			foreach (GameObject g in objects.Skip(before).ToArray())
			{
				g.isAsset = true;
				objects.Remove(g);
			}
			if (go != null)
				go.name = path.Substring(path.LastIndexOf('/') + 1);
			prefabs[path] = go;
			return go;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object copy = (Object)Create(original.GetType());
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> made = new List<Component>();
			SceneData outerScene = building;
			List<Component> outerList = buildingComponents;
			building = parent != null ? parent.root.gameObject.sceneData : NewObjectScene();
			buildingComponents = made;
			GameObject clone;
			try
			{
				clone = CloneTree(source, map);
			}
			finally
			{
				building = outerScene;
				buildingComponents = outerList;
			}
			foreach (KeyValuePair<object, object> pair in map.ToArray())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			clone.name = source.name + "(Clone)";
			if (parent != null)
				clone.transform.SetParent(parent, false);
			if (position.HasValue)
				clone.transform.position = position.Value;
			if (rotation.HasValue)
				clone.transform.rotation = rotation.Value;
			WakeOrDefer(made);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			Transform st = source.transform;
			if (st.GetType() != typeof(Transform))
				go.AddComponent(st.GetType());
			go.transform.localPosition = st.localPosition;
			go.transform.localRotation = st.localRotation;
			go.transform.localScale = st.localScale;
			map[st] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)Create(c.GetType());
				copy.gameObject = go;
				go.components.Add(copy);
				ComponentAdded(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
			}
			if (!source.activeSelf)
				go.SetActive(false);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				object v = f.GetValue(from);
				object mapped;
				if (v != null && map.TryGetValue(v, out mapped))
					v = mapped;
				else if (v is Array)
				{
					Array a = (Array)((Array)v).Clone();
					for (int i = 0; i < a.Length; i++)
					{
						object e = a.GetValue(i);
						if (e != null && map.TryGetValue(e, out mapped))
							a.SetValue(mapped, i);
					}
					v = a;
				}
				// Values that are not in the map are copied by reference, so a clone shares each
				// List and each serializable class instance with its original, and a cloned array
				// holds the same element objects, whereas Unity's Instantiate gives the copy its
				// own copies of serialized lists and class instances.
				f.SetValue(to, v);
			}
		}
	}
}
