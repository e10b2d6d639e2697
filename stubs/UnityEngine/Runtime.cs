// Stand-in for the Unity engine (UnityEngine.CoreModule): Time, Input, Application, Debug, PlayerPrefs,
// Resources, JsonUtility, Camera and the device settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance(float seconds)
		{
			realtimeSinceStartup += seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void LevelLoaded()
		{
			timeSinceLevelLoad = 0f;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
			timeScale = 1f;
		}
	}

	public enum KeyCode
	{
		None,
		Escape,
		LeftShift,
		A,
		F,
		H,
		P,
		R
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly List<Touch> pendingTouches = new List<Touch>();
		static List<Touch> touchList = new List<Touch>();
		static bool pendingMouse, mouseDown, mouseHeld, mouseUp;

		public static Vector3 mousePosition;
		public static Vector3 acceleration;

		/// <summary>Host: the key is down during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			pendingKeys.Add(key);
		}

		/// <summary>Host: a touch (and the left mouse button) goes down at this point during the next frame.</summary>
		public static void Tap(Vector2 position)
		{
			pendingTouches.Add(new Touch { fingerId = pendingTouches.Count, position = position, phase = TouchPhase.Began });
			mousePosition = new Vector3(position.x, position.y, 0f);
			pendingMouse = true;
		}

		internal static void BeginFrame()
		{
			keys.Clear();
			keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
			touchList = new List<Touch>(pendingTouches);
			pendingTouches.Clear();
			// The left button reads as held only in the frame of a Tap and as released in the next
			// frame, unlike Unity, where it stays held until the real button goes up.
			mouseUp = mouseHeld && !pendingMouse;
			mouseDown = pendingMouse;
			mouseHeld = pendingMouse;
			pendingMouse = false;
		}

		internal static void EndFrame()
		{
			keys.Clear();
		}

		internal static void Reset()
		{
			pendingKeys.Clear();
			keys.Clear();
			pendingTouches.Clear();
			touchList.Clear();
			pendingMouse = mouseDown = mouseHeld = mouseUp = false;
			acceleration = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			// Only button 0 can read as pressed in this stub; Unity also reports the right (1) and
			// middle (2) buttons.
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static int touchCount
		{
			get { return touchList.Count; }
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		Android = 11
	}

	public partial class Application
	{
		static string dataFolder;
		static string projectRoot;

		/// <summary>Setting GAME_INTERNET=wifi|carrier makes the game see a connection; these machines are offline by default.</summary>
		public static NetworkReachability internetReachability = ReachabilityFromSetting();

		public static int targetFrameRate = -1;

		public static RuntimePlatform platform
		{
			// Always Android in this stub, whatever machine runs it; Unity reports the platform
			// that is actually running.
			get { return RuntimePlatform.Android; }
		}

		static NetworkReachability ReachabilityFromSetting()
		{
			string v = Environment.GetEnvironmentVariable("GAME_INTERNET") ?? "";
			if (v == "wifi")
				return NetworkReachability.ReachableViaLocalAreaNetwork;
			if (v == "carrier")
				return NetworkReachability.ReachableViaCarrierDataNetwork;
			return NetworkReachability.NotReachable;
		}

		/// <summary>The folder of saved data: the setting GAME_DATA_PATH, or PersistentData in the working folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
					dataFolder = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Environment.CurrentDirectory, "PersistentData");
				Directory.CreateDirectory(dataFolder);
				return dataFolder;
			}
			set
			{
				dataFolder = value;
				PlayerPrefs.Unload();
			}
		}

		/// <summary>The project's Assets folder: the setting GAME_ROOT, or the nearest folder above that holds one.</summary>
		public static string dataPath
		{
			get
			{
				if (projectRoot == null)
				{
					projectRoot = Environment.GetEnvironmentVariable("GAME_ROOT");
					foreach (string start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
					{
						for (DirectoryInfo d = new DirectoryInfo(start); d != null && projectRoot == null; d = d.Parent)
						{
							if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
								projectRoot = d.FullName;
						}
					}
					projectRoot = projectRoot ?? Environment.CurrentDirectory;
				}
				return Path.Combine(projectRoot, "Assets");
			}
		}

		public static void OpenURL(string url)
		{
			Engine.Print("[url] " + url);
		}

		public static void Quit()
		{
			Engine.Print("[quit]");
			Engine.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print(message == null ? "Null" : message.ToString());
		}

		public static void Log(object message, Object context)
		{
			// The context is ignored; Unity uses it to highlight that object when the message is
			// selected in the Editor console.
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Engine.Print("[warning] " + message);
		}

		public static void LogError(object message)
		{
			Engine.Print("[error] " + message);
		}

		public static void LogException(Exception exception)
		{
			Engine.Exceptions.Add(exception);
			Engine.Print("[exception] " + exception);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (KeyValuePair<string, JsonNode> pair in JsonNode.Parse(File.ReadAllText(FilePath)).AsObject())
						{
							JsonObject entry = pair.Value.AsObject();
							string type = (string)entry["type"];
							if (type == "int")
								values[pair.Key] = (int)entry["value"];
							else if (type == "float")
								values[pair.Key] = (float)entry["value"];
							else
								values[pair.Key] = (string)entry["value"];
						}
					}
				}
				return values;
			}
		}

		/// <summary>Forgets the values read, so that the next use reads the file again, as a new launch does.</summary>
		internal static void Unload()
		{
			values = null;
		}

		public static void Save()
		{
			if (values == null)
				return;
			JsonObject root = new JsonObject();
			foreach (KeyValuePair<string, object> pair in values)
			{
				JsonObject entry = new JsonObject();
				entry["type"] = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				entry["value"] = pair.Value is int ? JsonValue.Create((int)pair.Value) : pair.Value is float ? JsonValue.Create((float)pair.Value) : JsonValue.Create((string)pair.Value);
				root[pair.Key] = entry;
			}
			File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true, TypeInfoResolver = new DefaultJsonTypeInfoResolver() }));
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		/// <summary>Host: every key and value, for the start's `prefs` command.</summary>
		public static IEnumerable<KeyValuePair<string, object>> All()
		{
			return Values.OrderBy(p => p.Key, StringComparer.Ordinal).ToArray();
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this(new byte[0])
		{
		}

		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text))
		{
		}

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(data); }
		}

		public byte[] bytes
		{
			get { return data; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			// Only a parameterless Awake found by Engine.FindMethod is called; Unity also calls
			// OnEnable on a newly created ScriptableObject.
			MethodInfo awake = Engine.FindMethod(type, "Awake");
			if (awake != null && awake.GetParameters().Length == 0)
				awake.Invoke(o, null);
			return o;
		}
	}

	public static class Resources
	{
		static IEnumerable<string> Folders()
		{
			string assets = Application.dataPath;
			if (!Directory.Exists(assets))
				return new string[0];
			return Directory.GetDirectories(assets, "Resources", SearchOption.AllDirectories);
		}

		static string FindFile(string path)
		{
			foreach (string folder in Folders())
			{
				foreach (string ext in new[] { ".json", ".txt", ".bytes" })
				{
					string f = Path.Combine(folder, path + ext);
					if (File.Exists(f))
						return f;
				}
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject prefab = Engine.Prefab(path);
				if (prefab != null || type == typeof(GameObject))
					return prefab;
			}
			// Unlike Unity's built assets, text and ScriptableObject data come from files ending
			// .json, .txt or .bytes under any Resources folder of the Assets tree, tried in that
			// order for each folder.
			string file = FindFile(path);
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (file == null)
					return null;
				ScriptableObject asset = ScriptableObject.CreateInstance(type);
				JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
				asset.name = Path.GetFileNameWithoutExtension(file);
				return asset;
			}
			// An untyped Load that finds no prefab and no file is treated from here on as a
			// Texture2D request.
			if (type == typeof(Object) && file == null)
				type = typeof(Texture2D);
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				if (file == null)
					return null;
				TextAsset text = new TextAsset(File.ReadAllBytes(file));
				text.name = Path.GetFileNameWithoutExtension(file);
				return text;
			}
			if (type.IsAbstract || typeof(Component).IsAssignableFrom(type))
				return null;
			// Other asset types are not read from disk: a new instance from the parameterless
			// constructor, named after the path's last segment, is returned even when no such
			// asset exists, where Unity returns null.
			Object art = (Object)Activator.CreateInstance(type, true);
			art.name = path.Substring(path.LastIndexOf('/') + 1);
			return art;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return LoadAll(path, typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> found = new List<Object>();
			foreach (string folder in Folders())
			{
				string dir = Path.Combine(folder, path);
				if (!Directory.Exists(dir))
					continue;
				foreach (string f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
				{
					Object o = Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'), type);
					if (o != null)
						found.Add(o);
				}
			}
			return found.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			op.progress = 1f;
			return op;
		}
	}

	/// <summary>Unity's JSON rules: the serialized fields (public, or [SerializeField]) of plain classes, structs and arrays.</summary>
	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			return Read(JsonNode.Parse(json), type, null);
		}

		public static void FromJsonOverwrite(string json, object target)
		{
			Read(JsonNode.Parse(json), target.GetType(), target);
		}

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			return Write(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint, TypeInfoResolver = new DefaultJsonTypeInfoResolver() });
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			return Engine.SerializedFields(type);
		}

		static object Read(JsonNode node, Type type, object target)
		{
			if (node == null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string))
				return node.ToString();
			if (type.IsEnum)
				return Enum.ToObject(type, node.GetValue<int>());
			if (type == typeof(bool))
				return node.GetValue<bool>();
			if (type.IsPrimitive || type == typeof(decimal))
				return Convert.ChangeType(node.GetValue<double>(), type);
			// Arrays and List<T> are read even at the top level of the JSON; Unity's FromJson
			// accepts only an object there.
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				JsonArray items = node.AsArray();
				IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; i++)
				{
					object v = Read(items[i], element, null);
					if (type.IsArray)
						list[i] = v;
					else
						list.Add(v);
				}
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type) && target == null)
				return null;
			object obj = target ?? Activator.CreateInstance(type, true);
			JsonObject o = node.AsObject();
			foreach (FieldInfo f in Fields(type))
			{
				JsonNode value;
				if (o.TryGetPropertyValue(f.Name, out value))
					f.SetValue(obj, Read(value, f.FieldType, null));
				else if (target == null && f.GetValue(obj) == null && f.FieldType == typeof(string))
					f.SetValue(obj, "");
			}
			return obj;
		}

		static JsonNode Write(object value)
		{
			// A null value becomes JSON null; Unity's JsonUtility writes a null string field as an
			// empty string and a null plain serializable object as one with default fields.
			if (value == null)
				return null;
			Type type = value.GetType();
			if (value is string)
				return JsonValue.Create((string)value);
			if (type.IsEnum)
				return JsonValue.Create(Convert.ToInt32(value));
			if (type.IsPrimitive || value is decimal)
				return JsonValue.Create(Convert.ToDouble(value) == Math.Floor(Convert.ToDouble(value)) && !(value is float || value is double) ? (JsonNode)JsonValue.Create(Convert.ToInt64(value)) : JsonValue.Create(Convert.ToDouble(value)));
			if (value is IList)
			{
				JsonArray a = new JsonArray();
				foreach (object item in (IList)value)
					a.Add(Write(item));
				return a;
			}
			JsonObject o = new JsonObject();
			foreach (FieldInfo f in Fields(type))
				o[f.Name] = Write(f.GetValue(value));
			return o;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return Environment.GetEnvironmentVariable("GAME_DEVICE_MODEL") ?? "Stand-in Phone"; }
		}

		public static string deviceUniqueIdentifier
		{
			get { return Environment.MachineName.ToLowerInvariant(); }
		}

		public static int systemMemorySize
		{
			// A fixed 4096 MB whatever the machine has; Unity reports the device's actual memory.
			get { return 4096; }
		}
	}

	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			// Only records the index: applyExpensiveChanges is ignored and no settings change,
			// while Unity applies the quality level.
			level = index;
		}
	}

	public static class Screen
	{
		public static int width
		{
			// From GAME_SCREEN_WIDTH, default 1920 and at least 1, not the real window size as in
			// Unity.
			get { return Math.Max(DisplayMetricsSetting("GAME_SCREEN_WIDTH", 1920), 1); }
		}

		public static int height
		{
			get { return Math.Max(DisplayMetricsSetting("GAME_SCREEN_HEIGHT", 1080), 1); }
		}

		static int DisplayMetricsSetting(string name, int fallback)
		{
			int v;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out v) ? v : fallback;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				return Engine.LiveObjects()
					.Where(g => g.CompareTag("MainCamera") && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>())
					.FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public float aspect
		{
			// A read-only screen width over height, e.g. 1920/1080 ≈ 1.78 by default; Unity also
			// lets it be set.
			get { return (float)Screen.width / Screen.height; }
		}
	}
}
