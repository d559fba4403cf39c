/*
 * Starts the game as a separate dotnet process on the start scene, with its own data folder and a
 * prefs file naming its player. It shares this World's master server folder, so both see one host
 * list. The constructor waits up to 20 s for the copy's game to be listed, and Dispose kills the
 * process and waits for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

// A second copy of the start on this machine, hosting the world under the given player name.
public class OtherCopy : IDisposable
{
	Process process;

	public OtherCopy (World w, string playerName)
	{
		string dir = w.DataDir + "-other";
		Directory.CreateDirectory (dir);
		// Escaping the name keeps spaces and other characters intact in the key=value line.
		File.WriteAllText (Path.Combine (dir, "prefs.txt"), "PlayerName=" + Uri.EscapeDataString (playerName) + "\n");
		ProcessStartInfo info = new ProcessStartInfo ("dotnet", "\"" + Path.Combine (AppContext.BaseDirectory, "Example.dll") + "\" " + NetworkManager.StartScene);
		info.RedirectStandardInput = info.RedirectStandardOutput = true;
		info.Environment["GAME_DATA_DIR"] = dir;
		info.Environment["MASTER_SERVER_DIR"] = Environment.GetEnvironmentVariable ("MASTER_SERVER_DIR");
		process = Process.Start (info);
		// Redirected output is read and dropped, so the child is not left writing into a pipe
		// nobody empties.
		process.OutputDataReceived += (sender, line) => { };
		process.BeginOutputReadLine ();
		w.Until (() => Array.Exists (Hosts (), h => h.gameName == playerName + "'s game"), 20);
	}

	public static HostData[] Hosts ()
	{
		// The list is polled right after the request, so one call shows only what is there at that
		// moment; callers that must wait repeat it inside w.Until.
		MasterServer.RequestHostList (NetworkManager.MasterGameName);
		return MasterServer.PollHostList ();
	}

	public void Dispose ()
	{
		process.Kill ();
		process.WaitForExit ();
	}
}
