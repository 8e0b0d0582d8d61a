// The start: stands where Unity's player would. It builds the scenes, runs frames and takes
// typed lines from standard input, one at a time, until its end or `quit`:
//   Script.Method arg...   a tap: calls that public method (static, or on the first such script
//                          on an active object); an argument is an integer, a number, "text",
//                          or a scene path (Root/child, name[n] = the n-th child of that name)
//   type PATH "text"       types into the input field whose Text is at PATH
//   wait SECONDS           runs frames of 0.1 s for that much game time
//   show [PATH]            prints every Text on an active object under PATH
// After each line it prints the scene loaded, each Text that changed or appeared, and errors.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Last printed value per Text path. Changes prints only entries that differ from it, and a
	/// scene load clears it so every Text of the new scene prints once.
	/// </summary>
	static Dictionary<string, string> shown = new Dictionary<string, string>();
	static StringBuilder output = new StringBuilder();

	public static void Main()
	{
		Console.Write(Start());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(Run(line));
	}

	// Loads the menu scene and runs its first frame.
	public static string Start()
	{
		Scenes.Register();
		shown.Clear();
		Runtime.LoadScene("menu");
		Print("scene: menu");
		Frame();
		Changes();
		return Flush();
	}

	public static string Run(string line)
	{
		// A quoted run is one word without its quotes, and "" gives an empty word: type A/B "two
		// words" splits into type, A/B and two words.
		List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
		if (words.Count == 0)
			return string.Empty;
		try
		{
			if (words[0] == "show")
			{
				// A "/" goes on both sides so that Canvas/menu does not match Canvas/menu1. With
				// no path, under is empty and every Text matches.
				string under = words.Count > 1 ? Path(Resolve(words[1]).gameObject) + "/" : string.Empty;
				foreach (KeyValuePair<string, string> text in Texts().Where(t => (t.Key + "/").StartsWith(under)))
					Print(text.Key + " = " + text.Value);
				return Flush();
			}
			if (words[0] == "wait")
			{
				// Rounds to whole frames of Runtime.Step. At 0.1 s, wait 1.2 runs 12 frames and
				// wait 0.04 runs none.
				for (int n = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Runtime.Step); n > 0; n--)
					Frame();
			}
			else
			{
				if (words[0] == "type")
					Resolve(words[1]).GetComponent<Text>().text = words[2];
				else
					Tap(words[0], words.Skip(1).ToList());
				// A tap or a typed text still gets one frame, so its effects show before Changes
				// runs.
				Frame();
			}
		}
		catch (Exception e)
		{
			// Invoke wraps what the game method throws in TargetInvocationException. Unwrapping
			// prints the game's own message.
			Print("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
		Changes();
		return Flush();
	}

	// The Text at that path (for tests and readers).
	public static string Text(string path)
	{
		return Resolve(path).GetComponent<Text>().text;
	}

	static void Tap(string call, List<string> args)
	{
		int dot = call.LastIndexOf('.');
		Type type = typeof(GameLogic).Assembly.GetType(call.Substring(0, dot)) ?? throw new Exception("no script " + call.Substring(0, dot));
		// Only the name and the argument count select the method. The first public match wins.
		MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == call.Substring(dot + 1) && m.GetParameters().Length == args.Count)
			?? throw new Exception("no method " + call);
		object target = null;
		if (!method.IsStatic)
			target = Runtime.Scripts().FirstOrDefault(s => s.GetType() == type) ?? throw new Exception("no active " + type.Name);
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[args.Count];
		for (int i = 0; i < args.Count; i++)
		{
			Type p = parameters[i].ParameterType;
			// int, float, string and GameObject are parsed. Any other parameter type is taken as
			// the Text at that path.
			if (p == typeof(int))
				values[i] = int.Parse(args[i]);
			else if (p == typeof(float))
				values[i] = float.Parse(args[i], CultureInfo.InvariantCulture);
			else if (p == typeof(string))
				values[i] = args[i];
			else if (p == typeof(GameObject))
				values[i] = Resolve(args[i]).gameObject;
			else
				values[i] = Resolve(args[i]).GetComponent<Text>();
		}
		method.Invoke(target, values);
	}

	static void Frame()
	{
		// A non-null result names a scene loaded this frame. One more frame then runs so the new
		// scene settles before its Texts are read.
		string loaded = Runtime.Frame();
		if (loaded == null)
			return;
		Print("scene: " + loaded);
		shown.Clear();
		Runtime.Frame();
	}

	// Root/child/child; name[n] is the n-th object of that name at its level, from 0.
	static Transform Resolve(string path)
	{
		IEnumerable<Transform> level = Runtime.Roots.Select(r => r.transform);
		Transform found = null;
		foreach (string part in path.Split('/'))
		{
			// name[2] splits into name and 2. The lazy group leaves the brackets to group 2, and
			// without them the index is 0.
			Match m = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
			int index = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
			found = level.Where(t => t.name == m.Groups[1].Value).ElementAtOrDefault(index) ?? throw new Exception("no object " + path);
			level = found.Cast<Transform>();
		}
		return found;
	}

	static string Path(GameObject go)
	{
		Transform t = go.transform;
		IEnumerable<Transform> siblings = t.parent != null ? t.parent.Cast<Transform>() : Runtime.Roots.Select(r => r.transform);
		List<Transform> same = siblings.Where(s => s.name == t.name).ToList();
		// The [n] suffix appears only when siblings share the name, which matches Resolve. A
		// unique name resolves with index 0.
		string name = same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name;
		return t.parent != null ? Path(t.parent.gameObject) + "/" + name : name;
	}

	// Every Text on an active object, by path.
	static List<KeyValuePair<string, string>> Texts()
	{
		List<KeyValuePair<string, string>> texts = new List<KeyValuePair<string, string>>();
		foreach (GameObject go in Runtime.Objects())
		{
			Text text;
			if (go.activeInHierarchy && go.TryGetComponent(out text))
				texts.Add(new KeyValuePair<string, string>(Path(go), text.text.Replace("\n", "\\n")));
		}
		return texts;
	}

	static void Changes()
	{
		foreach (KeyValuePair<string, string> text in Texts())
		{
			string before;
			if (!shown.TryGetValue(text.Key, out before) || before != text.Value)
				Print(text.Key + " = " + text.Value);
			shown[text.Key] = text.Value;
		}
	}

	static void Print(string line)
	{
		output.AppendLine(line);
	}

	static string Flush()
	{
		// Logged lines go after this line's own output and are cleared, so each one prints once.
		foreach (string line in Debug.Lines)
			output.AppendLine(line);
		Debug.Lines.Clear();
		string text = output.ToString();
		output.Clear();
		return text;
	}
}
