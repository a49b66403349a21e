// Stand-in for the Unity engine, which can't run here: only the members that the game's scripts and the example call.
// What the engine's host sets (screen size, device orientation, keys down this frame, frame time, data folder)
// is left settable, so that the example and the tests can play the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
	public class Object
	{
		public string name;

		bool destroyed;

		// as in Unity, a destroyed object compares equal to null
		public static bool operator == (Object a, Object b)
		{
			return ReferenceEquals (a is null || a.destroyed ? null : a, b is null || b.destroyed ? null : b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy (Object obj)
		{
			// Unity destroys at the end of the frame and takes child objects with a destroyed
			// GameObject; here it is immediate and only the object and its components go.
			obj.destroyed = true;

			if (obj is Component component) {
				component.gameObject.components.Remove (component);
			} else if (obj is GameObject go) {
				GameObject.live.Remove (go);
				foreach (Component c in go.components)
					c.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).kept = true;
		}

		public static T[] FindObjectsOfType<T> (bool includeInactive = false) where T : Object
		{
			return GameObject.live.Where (go => includeInactive || go.activeInHierarchy)
				.SelectMany (go => go.components.Prepend<Object> (go)).OfType<T> ().ToArray ();
		}
	}
#pragma warning restore CS0660, CS0661

	public class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject> ();

		internal readonly List<Component> components = new List<Component> ();

		internal bool kept;

		public Transform transform;

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			live.Add (this);
		}

		public void SetActive (bool value)
		{
			// Unity also sends OnEnable or OnDisable here; this stub only sets the flag.
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			// Unity calls Awake on a component added to an active object at once; this stub calls
			// nothing, so Awake and Start must be sent by hand.
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		// calls the method of that name, public or not, on each component that has it
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component component in components.ToArray ()) {
				MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

				// Unity logs an error when no component has the method; this stub skips silently.
				if (method != null)
					method.Invoke (component, method.GetParameters ().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class Transform : Component
	{
		public Transform parent { get; private set; }

		public void SetParent (Transform parent, bool worldPositionStays)
		{
			this.parent = parent;
		}
	}

	public class MonoBehaviour : Component
	{
		// runs the coroutine to its end: what it waits for has already finished here
		public void StartCoroutine (IEnumerator routine)
		{
			while (routine.MoveNext ()) {
			}
		}
	}

	public class SerializeField : Attribute { }

	public class HideInInspector : Attribute { }

	public class Header : Attribute
	{
		public Header (string header) { }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public enum ScreenOrientation { LandscapeLeft, LandscapeRight }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public enum KeyCode { Home, Menu }

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static ScreenOrientation orientation;
		public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };

		public static void SetResolution (int width, int height, bool fullscreen)
		{
			currentResolution = new Resolution { width = width, height = height };
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Input
	{
		public static DeviceOrientation deviceOrientation;

		public static readonly List<KeyCode> keysDown = new List<KeyCode> ();

		public static bool GetKeyDown (KeyCode key)
		{
			return keysDown.Contains (key);
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	public static class Mathf
	{
		public static float Floor (float f)
		{
			return (float)Math.Floor (f);
		}

		public static int FloorToInt (float f)
		{
			return (int)Math.Floor (f);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Application
	{
		static string dataPath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "TG");

		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory (dataPath).FullName; }
			set { dataPath = value; }
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Environment.MachineName; }
		}
	}

	// the sign-in stand-in: it always succeeds, with this machine's user name
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser ();
	}

	public class LocalUser
	{
		public string id;

		public void Authenticate (Action<bool> callback)
		{
			id = Environment.UserName;
			callback (true);
		}
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string> ();

		public void AddField (string fieldName, string value)
		{
			fields [fieldName] = value;
		}
	}

	// a real HTTP POST of the form, finished when the constructor returns
	public class WWW
	{
		static readonly HttpClient client = new HttpClient ();

		public string error;
		public string text;

		public WWW (string url, WWWForm form)
		{
			try {
				HttpResponseMessage response = client.PostAsync (url, new FormUrlEncodedContent (form.fields)).Result;
				text = response.Content.ReadAsStringAsync ().Result;

				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.GetBaseException ().Message;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// destroys every live object but those that DontDestroyOnLoad keeps, with all beneath them
		public static void LoadScene (string sceneName)
		{
			foreach (GameObject go in GameObject.live.ToArray ()) {
				Transform root = go.transform;
				while (root.parent != null)
					root = root.parent;

				// Unity also builds the named scene; this stub ignores sceneName and only
				// destroys.
				if (!root.gameObject.kept)
					Object.Destroy (go);
			}
		}
	}
}

namespace UnityEngine.UI
{
}
