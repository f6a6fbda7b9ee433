// Stand-in for the Unity engine, the phone's Java side and the game service: only what the game's
// scripts call, so that they build and run outside Unity. No scene, rendering or physics is built;
// PlayerLoop plays the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		public string name;

		// No scene is ever unloaded here, so every object outlives a LoadLevel.
		public static void DontDestroyOnLoad (Object target)
		{
		}

		/// <summary>
		/// A Component passed here is not removed, and a GameObject goes at once, unlike Unity,
		/// which destroys components too and waits for the end of the frame.
		/// </summary>
		public static void Destroy (Object target)
		{
			GameObject.all.Remove (target as GameObject);
		}

		// As in Unity, an object that is destroyed, or was in a cleared scene, tests false.
		public static implicit operator bool (Object exists)
		{
			GameObject gameObject = exists as GameObject ?? (exists as Component)?.gameObject;
			return gameObject != null && GameObject.all.Contains (gameObject);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component, IEnumerable {
		public Transform parent;

		public IEnumerator GetEnumerator ()
		{
			return GameObject.all.Select (g => g.transform).Where (t => t.parent == this).GetEnumerator ();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		List<KeyValuePair<IEnumerator, float>> routines = new List<KeyValuePair<IEnumerator, float>> ();

		public void StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add (new KeyValuePair<IEnumerator, float> (routine, Time.time + (wait == null ? 0 : wait.seconds)));
			}
		}

		/// <summary>
		/// A routine started before this step that yields anything but WaitForSeconds resumes in
		/// the same frame here, while Unity resumes it the next frame.
		/// </summary>
		internal void StepCoroutines ()
		{
			var due = routines.Where (r => r.Value <= Time.time).ToList ();
			routines.RemoveAll (due.Contains);
			foreach (var r in due) {
				StartCoroutine (r.Key);
			}
		}

		public void Invoke (string methodName, float time)
		{
			StartCoroutine (InvokeAfter (methodName, time));
		}

		IEnumerator InvokeAfter (string methodName, float time)
		{
			yield return new WaitForSeconds (time);
			if (!PlayerLoop.Call (this, methodName)) {
				Debug.LogError ("Trying to Invoke method: " + GetType ().Name + "." + methodName + " couldn't be called.");
			}
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			all.Add (this);
			transform = AddComponent<Transform> ();
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : class
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject Find (string name)
		{
			return all.FirstOrDefault (g => g.activeSelf && g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// An undefined tag gives an empty array here, while Unity throws.
			return all.Where (g => g.activeSelf && g.tag == tag).ToArray ();
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class TextMesh : Component {
		public string text;
	}

	public class AudioSource : Component {
		public bool isPlaying;

		public void Play ()
		{
			// isPlaying never turns false again here, unlike Unity, where it ends with the clip.
			isPlaying = true;
			Debug.Log ("AudioSource " + gameObject.name + " played at " + Time.time.ToString ("0.00"));
		}
	}

	public static class Time {
		// Scaled time: at timeScale 0 deltaTime is 0 and time stands still.
		public static float deltaTime, time, timeScale = 1;
	}

	public enum RuntimePlatform { WindowsEditor, Android }

	public static class Application {
		// The stand-in plays an Android phone.
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName;

		public static void LoadLevel (string name)
		{
			// Only the name is recorded and no object is destroyed, unlike a scene load in Unity.
			loadedLevelName = name;
			Debug.Log ("LoadLevel " + name);
		}
	}

	public static class Debug {
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("Error: " + message);
		}
	}

	public static class AndroidJNI {
		public static int AttachCurrentThread ()
		{
			return 0;
		}
	}

	public class AndroidJavaObject : IDisposable {
		public void Dispose ()
		{
		}
	}

	// The phone's Java side: a call is logged and goes no further.
	public class AndroidJavaClass : AndroidJavaObject {
		string className;

		public AndroidJavaClass (string className)
		{
			this.className = className;
		}

		public T GetStatic<T> (string fieldName) where T : new ()
		{
			// Returns a new T here rather than the value of the Java field.
			return new T ();
		}

		public void CallStatic (string methodName, params object[] args)
		{
			Debug.Log (className + "." + methodName + "(" + string.Join (", ", args) + ")");
		}
	}

	// Kept in a key=value file in the working folder, so values outlive a run as on a phone.
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values ()
		{
			if (values == null) {
				values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
			}
			return values;
		}

		static string Get (string key, object defaultValue)
		{
			string value;
			return Values ().TryGetValue (key, out value) ? value : Convert.ToString (defaultValue, CultureInfo.InvariantCulture);
		}

		static void Set (string key, object value)
		{
			Values () [key] = Convert.ToString (value, CultureInfo.InvariantCulture);
			// Every Set writes the file, where Unity writes on PlayerPrefs.Save or at quit.
			File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value));
		}

		public static float GetFloat (string key, float defaultValue) { return float.Parse (Get (key, defaultValue), CultureInfo.InvariantCulture); }
		public static int GetInt (string key, int defaultValue) { return int.Parse (Get (key, defaultValue)); }
		public static string GetString (string key, string defaultValue) { return Get (key, defaultValue); }
		public static void SetFloat (string key, float value) { Set (key, value); }
		public static void SetInt (string key, int value) { Set (key, value); }
		public static void SetString (string key, string value) { Set (key, value); }

		public static void DeleteAll ()
		{
			values = new Dictionary<string, string> ();
			File.Delete (path);
		}
	}

	// The game service: a report is logged and answered as a success.
	public static class Social {
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log ("ReportProgress " + achievementID + " " + progress);
			callback (true);
		}
	}

	// Plays the engine's frame loop: frames of 1/30 s of scaled time.
	public static class PlayerLoop {
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Begins from an empty scene, as a new run of the app does.
		public static void Clear ()
		{
			GameObject.all.Clear ();
			Time.time = 0;
			Time.timeScale = 1;
		}

		public static void Run (float seconds)
		{
			for (int frame = 0; frame < Math.Round (seconds * 30); frame++) {
				Time.deltaTime = Time.timeScale / 30;
				Time.time += Time.deltaTime;
				// Awake and OnEnable are never sent here, unlike Unity, which calls them as a
				// component is added to an active object.
				foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started)) {
					b.started = true;
					Call (b, "Start");
				}
				Send ("Update");
				Behaviours ().ForEach (b => b.StepCoroutines ());
				Send ("LateUpdate");
			}
		}

		public static void Send (string message, params object[] args)
		{
			Behaviours ().ForEach (b => Call (b, message, args));
		}

		static List<MonoBehaviour> Behaviours ()
		{
			// Only activeSelf is checked, so a child of an inactive object still runs, unlike
			// Unity.
			return GameObject.all.Where (g => g.activeSelf).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
		}

		internal static bool Call (object target, string method, params object[] args)
		{
			MethodInfo m = target.GetType ().GetMethod (method, flags);
			if (m != null) {
				m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			return m != null;
		}
	}
}
