// Stand-in for the Unity engine, which is not rebuilt: only the members that the game's scripts and
// its start call, doing their plain work on a scene of objects.
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// A copy of the original's object, with its components and children.
		public static T Instantiate<T>(T original) where T : Component
		{
			return (T)original.gameObject.Copy().components[original.gameObject.components.IndexOf(original)];
		}

		/// <summary>
		/// This stub only detaches the object from its parent, and it throws for a component,
		/// whereas Unity destroys the object, or removes the component.
		/// </summary>
		public static void Destroy(Object obj)
		{
			((GameObject)obj).transform.SetParent(null);
		}
	}

	public class GameObject : Object
	{
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>()
		{
			// Inactive children are searched here, while Unity's GetComponentInChildren skips
			// inactive objects by default.
			return transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).Prepend(GetComponent<T>()).FirstOrDefault(found => found != null);
		}

		// Calls the named method on each component that has it, as Unity wakes a scene's scripts.
		public void SendMessage(string method)
		{
			foreach (Component component in components)
				component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
		}

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name) { activeSelf = activeSelf };
			copy.components = components.Select(component => component.Copy(copy)).ToList();
			foreach (Transform child in transform.children)
				child.gameObject.Copy().transform.SetParent(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

		internal virtual Component Copy(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		public Transform parent;
		public List<Transform> children = new List<Transform>();
		public Vector2 localPosition;

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Only a direct child's exact name matches here, while Unity's Transform.Find also takes
		/// paths with slashes.
		/// </summary>
		public Transform Find(string childName) => children.Find(child => child.gameObject.name == childName);

		/// <summary>
		/// worldPositionStays is ignored here, whereas Unity changes the local position to keep the
		/// world position.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		public void Translate(Vector2 translation)
		{
			localPosition = new Vector2(localPosition.x + translation.x, localPosition.y + translation.y);
		}

		internal override Component Copy(GameObject owner)
		{
			Transform copy = (Transform)base.Copy(owner);
			copy.parent = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}

	public class SerializeField : Attribute { }

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public string text;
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

	public static class Screen
	{
		public static int width, height;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		public static string persistentDataPath = ".";
		public static event Action quitting;

		// There is no browser here, so the address is printed.
		public static void OpenURL(string url) => Console.WriteLine("Open " + url);

		/// <summary>
		/// The program is not ended here: only the quitting event is raised, unlike Unity's player,
		/// which closes.
		/// </summary>
		public static void Quit() => quitting?.Invoke();
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>
		/// System.Text.Json also writes public properties, which Unity's JsonUtility leaves out.
		/// </summary>
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;

		public void AddListener(UnityAction call) => calls += call;

		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();

		internal override Component Copy(GameObject owner)
		{
			Button copy = (Button)base.Copy(owner);
			copy.onClick = new UnityEvent();
			return copy;
		}
	}

	public class HorizontalLayoutGroup : Behaviour { }
}
