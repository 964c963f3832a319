// Stand-in for the Unity engine, which can't be had here: only the members that the scripts in src/
// call, plus the few that the host in example/ needs (marked "host's part"), each doing its real work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Holds only a name field, unlike Unity's Object, which also wraps a native engine object; a
	/// component made with new here is fully usable, whereas in Unity it would be detached from the
	/// engine.
	/// </summary>
	public class Object
	{
		public string name;
	}

	public class Component : Object
	{
		public GameObject gameObject;

		internal Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class GameObject : Object
	{
		// Host's part: every object of the loaded scene, in the order they were made.
		public static readonly List<GameObject> scene = new List<GameObject>();
		public string tag = "Untagged";
		public readonly Transform transform = new Transform();
		readonly List<Component> components = new List<Component>();

		// Host's part.
		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			scene.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// This stub only stores the flag. Unity also runs OnEnable or OnDisable on the object's
		/// behaviours, and Awake on their first activation.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// Host's part.
		public T[] GetComponents<T>() where T : Component
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// The component is only created and attached. Unity would also call Awake and OnEnable at
		/// once on an active object; here the host's frame loop calls Start and Update by
		/// reflection.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Copies the object's own components as shallow clones, but neither its children nor its
		/// parent, unlike Unity, which clones the whole hierarchy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.tag = original.tag;
			copy.transform.position = position;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components)
			{
				copy.components.Add(component.CopyTo(copy));
			}
			return copy;
		}
	}

	public class Transform
	{
		public GameObject gameObject;
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			// Adds only the parents' positions, unlike Unity, which also applies the parents'
			// rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		// Host's part.
		public int childCount
		{
			get { return children.Count; }
		}

		// Host's part.
		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void Translate(Vector3 translation)
		{
			localPosition = localPosition + translation;
		}

		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			parent = newParent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
			position = world;
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 up
		{
			get { return new Vector2(0, 1); }
		}

		public static Vector2 down
		{
			get { return new Vector2(0, -1); }
		}

		public static Vector2 operator *(Vector2 v, float d)
		{
			return new Vector2(v.x * d, v.y * d);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Vector4
	{
	}

	public struct Quaternion
	{
		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Prints the clip's name in place of playing it.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("[sound] " + clip.name);
		}
	}

	public class BoxCollider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D
	{
		public BoxCollider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>
		/// The nearest box, among objects active in their hierarchy, that the ray from origin crosses.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.PositiveInfinity;
			foreach (GameObject go in GameObject.scene)
			{
				// Ignores the collider's enabled flag, offset and the object's scale, unlike
				// Unity, which skips disabled colliders and scales the box.
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				if (box == null || !go.activeInHierarchy)
				{
					continue;
				}
				Vector3 center = go.transform.position;
				float enter = 0;
				float exit = float.PositiveInfinity;
				if (Slab(origin.x, direction.x, center.x, box.size.x, ref enter, ref exit) && Slab(origin.y, direction.y, center.y, box.size.y, ref enter, ref exit) && enter < nearest)
				{
					nearest = enter;
					hit.collider = box;
				}
			}
			return hit;
		}

		// Narrows [enter, exit], the stretch of the ray inside the box, to one axis' slab.
		static bool Slab(float origin, float direction, float center, float size, ref float enter, ref float exit)
		{
			float low = center - size / 2 - origin;
			float high = center + size / 2 - origin;
			if (direction == 0)
			{
				return low <= 0 && high >= 0;
			}
			enter = Math.Max(enter, Math.Min(low / direction, high / direction));
			exit = Math.Min(exit, Math.Max(low / direction, high / direction));
			return enter <= exit;
		}
	}

	public static class Mathf
	{
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int minInclusive, int maxExclusive)
		{
			return random.Next(minInclusive, maxExclusive);
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
		}
	}

	public static class Time
	{
		// The host runs its frames at this fixed step.
		public static float deltaTime = 1f / 60f;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("[log] " + message);
		}
	}

	public static class Application
	{
		// The build index of the loaded scene; there is one scene.
		public static int loadedLevel;
		public static event Action quitting;

		public static void Quit()
		{
			if (quitting != null)
			{
				quitting();
			}
		}
	}

	/// <summary>
	/// Kept in a file beside the program, so that the values outlive the process.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static readonly Dictionary<string, int> prefs = File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();

		public static bool HasKey(string key)
		{
			return prefs.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			int value;
			return prefs.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			prefs[key] = value;
			Save();
		}

		public static void DeleteKey(string key)
		{
			prefs.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			prefs.Clear();
			Save();
		}

		static void Save()
		{
			File.WriteAllLines(path, prefs.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f);
	}

	public class Button : Behaviour
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Host's part: the build index of the scene to load at the end of this frame, or -1.
		public static int sceneToLoad = -1;

		public static void LoadScene(int sceneBuildIndex)
		{
			sceneToLoad = sceneBuildIndex;
		}
	}
}

namespace UnityEngine.Events
{
	// Nothing here is called; the scripts import the namespace.
	public delegate void UnityAction();
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>
	/// Stand-in for the ad service: every video shown plays to its end.
	/// </summary>
	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported
		{
			get { return true; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return initialized;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			options.resultCallback(ShowResult.Finished);
		}
	}
}
