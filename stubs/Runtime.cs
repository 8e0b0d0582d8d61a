// Stand-in for Unity, which is not rebuilt here: the player loop (frames of a fixed step,
// Start/Update, Invoke, Destroy at the end of the frame), scene loading and PlayerPrefs,
// which Unity keeps on disk. The host registers the scenes and calls Frame().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Runtime
	{
		public const float Step = 0.1f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<GameObject> destroyed = new List<GameObject>();
		static readonly List<(MonoBehaviour script, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static string pendingScene;

		public static string SceneName { get; private set; }
		public static IReadOnlyList<GameObject> Roots { get { return roots; } }

		// Builds the scene registered under that name in place of the current one.
		public static void LoadScene(string sceneName)
		{
			pendingScene = null;
			roots.Clear();
			invokes.Clear();
			SceneName = sceneName;
			UnityEngine.SceneManagement.SceneManager.Scenes[sceneName]();
		}

		// One frame: Start for scripts not started yet (also those activated by a Start), Update, the Invokes that are due,
		// then the end of the frame. Returns the scene loaded at its end, or null.
		public static string Frame()
		{
			Time.deltaTime = Step;
			Time.time += Step;
			for (List<MonoBehaviour> fresh; (fresh = Scripts().Where(s => !s.started).ToList()).Count > 0;)
				foreach (MonoBehaviour script in fresh)
				{
					script.started = true;
					Call(script, "Start");
				}
			foreach (MonoBehaviour script in Scripts().Where(s => s.started))
				Call(script, "Update");
			foreach (var invoke in invokes.Where(i => i.due <= Time.time + Step / 2).ToList())
			{
				invokes.Remove(invoke);
				if (!invoke.script.gameObject.destroyed)
					Call(invoke.script, invoke.method);
			}
			return EndFrame();
		}

		// Destroyed objects go, a scene asked for is loaded, PlayerPrefs reach the disk.
		public static string EndFrame()
		{
			foreach (GameObject go in destroyed)
			{
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			destroyed.Clear();
			string loaded = pendingScene;
			if (loaded != null)
				LoadScene(loaded);
			PlayerPrefs.Flush();
			return loaded;
		}

		// Every script on an active object of the scene, in scene order.
		public static List<MonoBehaviour> Scripts()
		{
			return Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		public static List<GameObject> Objects()
		{
			List<GameObject> all = new List<GameObject>();
			Stack<Transform> stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				all.Add(t.gameObject);
				for (int i = t.children.Count - 1; i >= 0; i--)
					stack.Push(t.children[i]);
			}
			return all;
		}

		public static void Call(object target, string method, params object[] args)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log("error: " + target.GetType().Name + "." + method + ": " + e.InnerException.Message);
			}
		}

		internal static void Invoke(MonoBehaviour script, string method, float delay)
		{
			invokes.Add((script, method, Time.time + delay));
		}

		internal static void Destroy(GameObject go)
		{
			go.destroyed = true;
			destroyed.Add(go);
		}

		internal static GameObject GameObjectOf(Object obj)
		{
			return obj as GameObject ?? ((Component)obj).gameObject;
		}

		// Instantiate: the object with its children and components (all their fields); references
		// into the copied tree point at the copies; the copy's scripts start at the next frame.
		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = GameObjectOf(original);
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, copies);
			copy.name = source.name + "(Clone)";
			foreach (Component c in copies.Values.OfType<Component>())
				foreach (FieldInfo f in Fields(c.GetType()))
					if (f.GetValue(c) is Object value && copies.TryGetValue(value, out Object mapped))
						f.SetValue(c, mapped);
			copy.transform.SetParent(parent);
			return copies[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.SetActive(source.activeSelf);
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components.Skip(1))
			{
				Component cc = copy.AddComponent(c.GetType());
				foreach (FieldInfo f in Fields(c.GetType()))
					f.SetValue(cc, f.GetValue(c));
				copies[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copies).transform.SetParent(copy.transform);
			return copy;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (; type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}
	}

	// Ints, floats and strings kept in a JSON file that outlives the program: its path from the
	// environment variable PLAYERPREFS, by default playerprefs.json in the working folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedPath;
		static bool dirty;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json"; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedPath != FilePath)
				{
					loadedPath = FilePath;
					values = File.Exists(loadedPath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedPath))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			dirty = true;
		}

		public static int GetInt(string key)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }

		public static float GetFloat(string key)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : 0f;
		}

		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }

		public static string GetString(string key)
		{
			return Values.TryGetValue(key, out string v) ? v : string.Empty;
		}

		public static void SetString(string key, string value) { Set(key, value); }

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
			dirty = true;
		}

		internal static void Flush()
		{
			if (!dirty)
				return;
			File.WriteAllText(loadedPath, JsonSerializer.Serialize(values));
			dirty = false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Each scene's builder, registered by the host.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		public static void LoadSceneAsync(string sceneName)
		{
			Runtime.pendingScene = sceneName;
		}
	}
}
