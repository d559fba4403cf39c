using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Runs the game's scenes as the start does, with data and master server folders of its own.
public class World : IDisposable
{
	public List<string> Log = new List<string> ();
	public List<string> Levels = new List<string> ();
	public string DataDir = Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ("N"));

	public World (string scene = null)
	{
		Host.Reset ();
		Environment.SetEnvironmentVariable ("GAME_DATA_DIR", DataDir);
		Environment.SetEnvironmentVariable ("MASTER_SERVER_DIR", Path.Combine (DataDir, "master"));
		Scenes.Register ();
		Host.Logged += Log.Add;
		Host.LevelLoaded += Levels.Add;
		if (scene != null) Load (scene);
	}

	public void Load (string scene)
	{
		// Loaded at the end of the first frame, started in the next; a host's player starts in the third.
		Application.LoadLevel (scene);
		for (int i = 0; i < 3; i++) Host.Frame ();
	}

	public GameObject Find (string name) { return GameObject.Find (name); }
	public T Get<T> (string name) where T : Component { return GameObject.Find (name).GetComponent<T> (); }
	public string Text (string name) { return Get<UILabel> (name).text; }

	public void Click (string name)
	{
		GameObject go = GameObject.Find (name);
		Assert.True (go != null, name + " is not on screen");
		Host.Click (go);
		// A scene it opens loads at the end of this frame and starts in the next.
		Host.Frame ();
		Host.Frame ();
	}

	public void Press (KeyCode key)
	{
		Host.Press (key);
		Host.Frame ();
	}

	// Runs frames until done holds, for some seconds at most.
	public void Until (Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done (); t += 0.1f) Host.Run (0.1f);
		Assert.True (done (), "still waiting after " + seconds + " s; log: " + string.Join (" | ", Log));
	}

	public GameObject Player { get { return Get<NetworkManager> ("Network Manager").LocalPlayer; } }

	public void NoErrors ()
	{
		Assert.DoesNotContain (Log, l => l.Contains ("Exception") || l.StartsWith ("Error"));
	}

	public void Dispose ()
	{
		Host.Logged -= Log.Add;
		Host.LevelLoaded -= Levels.Add;
		Host.Reset ();
	}
}
