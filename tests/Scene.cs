using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Builds a scene in the stand-in, as the level scene holds it, from a new run of the app.
public static class Scene {

	public static StringWriter Log;

	public static void New ()
	{
		PlayerLoop.Clear ();
		Log = new StringWriter ();
		Console.SetOut (Log);
	}

	public static T Add<T> (string name, string tag = "Untagged") where T : Component, new ()
	{
		GameObject gameObject = new GameObject (name);
		gameObject.tag = tag;
		return gameObject.AddComponent<T> ();
	}
}
