// Stand-in for Unity (UnityEngine), which is not rebuilt here: the objects, components and
// small value types that the game's scripts call, with a scene that makes any object it is
// asked for by name, so that no scene file is needed. The frames run in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Runtime.Clone(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Runtime.Clone(original, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = (T)Runtime.Clone(original, null);
			Runtime.GameObjectOf(copy).transform.position = position;
			Runtime.GameObjectOf(copy).transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Runtime.Destroy(Runtime.GameObjectOf(obj));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Runtime.roots.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
		}

		// An engine component (Text, Image, Animator...) is added when missing; a script never is.
		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found)
					return found;
			// Unity's GetComponent returns null for any missing component; this stub returns null
			// only for scripts and non-component types, and otherwise adds the component.
			if (typeof(MonoBehaviour).IsAssignableFrom(typeof(T)) || !typeof(Component).IsAssignableFrom(typeof(T)))
				return default(T);
			return (T)(object)AddComponent(typeof(T));
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = components.OfType<T>().FirstOrDefault();
			return component != null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// The active object of that name (roots first); made as a new root when the scene has none.
		public static GameObject Find(string name)
		{
			List<Transform> level = Runtime.roots.Select(r => r.transform).ToList();
			while (level.Count > 0)
			{
				foreach (Transform t in level)
					if (t.name == name && t.gameObject.activeInHierarchy)
						return t.gameObject;
				level = level.SelectMany(t => t.children).ToList();
			}
			// When nothing matches, Unity returns null; this stub makes a new active root object
			// of that name.
			return new GameObject(name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			else
				Runtime.roots.Remove(gameObject);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			else
				Runtime.roots.Add(gameObject);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			// The worldPositionStays flag is ignored, unlike in Unity; position here is a plain
			// field and does not depend on the parent.
			SetParent(newParent);
		}

		// The child of that name (a path with '/' goes deeper); made, active, when missing.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform child = t.children.FirstOrDefault(c => c.name == part && !c.gameObject.destroyed);
				// Unity's Transform.Find returns null for a missing child; this stub makes one and
				// parents it under the current level.
				if (child == null)
				{
					child = new GameObject(part).transform;
					child.SetParent(t);
				}
				t = child;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		// A copy, so that children may be destroyed or added while it is walked.
		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Runtime.Invoke(this, methodName, time);
		}
	}

	// Keeps its parameters, so that what the scripts set can be read back.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
	}

	public class CanvasRenderer : Component
	{
		public Texture texture;

		public void SetTexture(Texture texture)
		{
			this.texture = texture;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The rect and pivot are ignored, while Unity's sprite keeps them; only the texture
			// and its name are kept.
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public struct Rect
	{
		public Vector2 position;
		public Vector2 size;

		public Rect(Vector2 position, Vector2 size)
		{
			this.position = position;
			this.size = size;
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1f }; } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}
	}

	// The art is not part of the project: every resource is a blank 1x1 placeholder.
	public static class Resources
	{
		public static Object Load(string path)
		{
			return new Texture2D(1, 1) { name = path };
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			// Unity opens the address in the system browser; this stub only logs it.
			Debug.Log("open url: " + url);
		}
	}

	// The console: lines wait here until the host prints them.
	public static class Debug
	{
		public static readonly List<string> Lines = new List<string>();

		public static void Log(object message)
		{
			Lines.Add(message.ToString());
		}
	}
}
