// The engine's part of the start: loads the first scene, steps frames and carries out the input commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	static readonly Assembly game = typeof(Intro).Assembly;

	/// <summary>Registers the scenes, loads Intro and runs its first frames.</summary>
	public static void Start()
	{
		Scenes.Register();
		SceneManager.LoadScene("Intro");
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>A new launch on the given data folder, for tests: nothing is echoed, everything is recorded.</summary>
	public static void Boot(string dataFolder)
	{
		Engine.Reset();
		Engine.Echo = false;
		Application.persistentDataPath = dataFolder;
		Start();
	}

	public static void Stop()
	{
		PlayerPrefs.Save();
	}

	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		string rest = words.Length > 1 ? words[1].Trim() : "";
		try
		{
			Command(words[0], rest);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
		catch (Exception e)
		{
			Engine.Print("[host] " + line.Trim() + ": " + e.Message);
		}
		Server.Flush();
	}

	static void Command(string command, string rest)
	{
		switch (command)
		{
			case "frames":
				for (int i = int.Parse(rest); i > 0 && !Engine.quit; i--)
					Step();
				break;
			case "wait":
				for (int i = Mathf.CeilToInt(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.frameSeconds); i > 0 && !Engine.quit; i--)
					Step();
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				Engine.Frame();
				break;
			case "touch":
				Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
				Engine.Frame();
				break;
			case "tap":
				Tap(rest);
				break;
			case "press":
				Press(rest);
				break;
			case "enter":
			case "stay":
			case "exit":
				Trigger(command, rest.Split(' '));
				break;
			case "set":
				Set(rest);
				break;
			case "show":
				Show(rest);
				break;
			case "load":
				SceneManager.LoadScene(rest);
				Engine.Frame();
				break;
			case "texts":
				foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
					Engine.Print("[text] " + t.name + ": " + t.text);
				break;
			case "prefs":
				foreach (var pair in PlayerPrefs.All())
					Engine.Print("[pref] " + pair.Key + " = " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
				break;
			default:
				Engine.Print("[host] unknown command: " + command);
				break;
		}
	}

	/// <summary>With the server stand-in on, frames keep pace with the clock (1/30 s each), so downloads arrive as they would while playing.</summary>
	public static bool RealTime;

	static void Step()
	{
		Engine.Frame();
		Server.Flush();
		if (RealTime)
			System.Threading.Thread.Sleep((int)(Engine.frameSeconds * 1000));
	}

	static Type FindType(string name)
	{
		return game.GetTypes().FirstOrDefault(t => t.Name == name);
	}

	/// <summary>Splits "Component.member value" into the type, the member name and the value text.</summary>
	static bool Parse(string text, out Type type, out string member, out string value)
	{
		string[] parts = text.Split(new[] { ' ' }, 2);
		value = parts.Length > 1 ? parts[1] : null;
		int dot = parts[0].LastIndexOf('.');
		type = dot > 0 ? FindType(parts[0].Substring(0, dot)) : null;
		member = dot > 0 ? parts[0].Substring(dot + 1) : null;
		if (type == null)
			Engine.Print("[host] no such component: " + parts[0]);
		return type != null;
	}

	static object Instance(Type type)
	{
		return UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault();
	}

	static object ToValue(string text, Type type)
	{
		if (type == typeof(string))
			return text ?? "";
		if (type.IsEnum)
			return Enum.Parse(type, text);
		if (type == typeof(bool))
			return text == "1" || text.ToLowerInvariant() == "true";
		if (type.IsValueType && type.Namespace == "UnityEngine")
			return Activator.CreateInstance(type, text.Split(',').Select(x => (object)float.Parse(x, CultureInfo.InvariantCulture)).ToArray());
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>The game's own scripts (src/), each a component named after its file, as the example's build lists them.</summary>
	static readonly string[] scripts = typeof(Host).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "GameScripts").Value.Split(';');

	/// <summary>What a button wired to Component.Method does: calls the public method on the active component, one of the game's own scripts.</summary>
	static void Tap(string text)
	{
		Type type;
		string member, value;
		if (!Parse(text, out type, out member, out value))
			return;
		MethodInfo m = !typeof(MonoBehaviour).IsAssignableFrom(type) || !scripts.Contains(type.Name) ? null : type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(x => x.Name == member && x.GetParameters().Length >= (value == null ? 0 : 1) && x.GetParameters().Skip(value == null ? 0 : 1).All(p => p.IsOptional))
			.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
		object target = m != null ? Instance(type) : null;
		if (target == null)
		{
			Engine.Print("[host] nothing to tap: " + text);
			return;
		}
		m.Invoke(target, m.GetParameters().Select((p, i) => i == 0 && value != null ? ToValue(value, p.ParameterType) : p.DefaultValue).ToArray());
	}

	/// <summary>Presses the active button of that name: its onClick runs the calls the scene wires to it.</summary>
	static void Press(string name)
	{
		Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
		if (button == null)
			Engine.Print("[host] no button to press: " + name);
		else
			button.onClick.Invoke();
	}

	/// <summary>The player's car, or the object named second, touches the trigger on the object named first.</summary>
	static void Trigger(string kind, string[] names)
	{
		GameObject target = GameObject.Find(names[0]);
		VehicleControl car = GameManager.gameManager != null && GameManager.gameManager.myCar != null ? GameManager.gameManager.myCar : UnityEngine.Object.FindObjectOfType<VehicleControl>();
		GameObject toucher = names.Length > 1 ? GameObject.Find(names[1]) : car != null ? car.gameObject : null;
		Collider collider = toucher != null ? toucher.GetComponentInChildren<Collider>() : null;
		if (target == null || collider == null)
		{
			Engine.Print("[host] nothing to touch: " + string.Join(" ", names));
			return;
		}
		string message = kind == "enter" ? "OnTriggerEnter" : kind == "stay" ? "OnTriggerStay" : "OnTriggerExit";
		target.SendMessage(message, collider, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Finds "Component.member" as a field or property, static or on the active component.</summary>
	static bool Member(string text, string verb, out FieldInfo f, out PropertyInfo p, out object target, out string value)
	{
		Type type;
		string member;
		f = null;
		p = null;
		target = null;
		if (!Parse(text, out type, out member, out value))
			return false;
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		f = type.GetField(member, all);
		p = f == null ? type.GetProperty(member, all) : null;
		MethodInfo accessor = p == null ? null : p.GetGetMethod(true) ?? p.GetSetMethod(true);
		bool isStatic = f != null ? f.IsStatic : accessor != null && accessor.IsStatic;
		target = isStatic ? null : Instance(type);
		if ((f == null && p == null) || (!isStatic && target == null))
		{
			Engine.Print("[host] nothing to " + verb + ": " + text);
			return false;
		}
		return true;
	}

	static void Set(string text)
	{
		FieldInfo f;
		PropertyInfo p;
		object target;
		string value;
		if (!Member(text, "set", out f, out p, out target, out value))
			return;
		if ((f != null ? f.Name : p.Name).Contains("Purchased"))
		{
			Engine.Print("[host] a purchase is made only in the store: " + text);
			return;
		}
		if (f != null)
			f.SetValue(target, ToValue(value, f.FieldType));
		else
			p.SetValue(target, ToValue(value, p.PropertyType));
	}

	static void Show(string text)
	{
		FieldInfo f;
		PropertyInfo p;
		object target;
		string value;
		if (!Member(text, "show", out f, out p, out target, out value))
			return;
		object v = f != null ? f.GetValue(target) : p.GetValue(target);
		if (v is Array)
			v = string.Join(", ", ((Array)v).Cast<object>());
		Engine.Print(text + " = " + Convert.ToString(v, CultureInfo.InvariantCulture));
	}
}
