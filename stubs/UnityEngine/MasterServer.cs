// Stand-in for Unity's legacy networking master server (MasterServer, HostData); not the engine.
// The host list is one plain text file, hosts.txt, in the folder named by the environment
// variable MASTER_SERVER_DIR (default: <temp>/masterserver), shared by every copy on this machine.
// One line per host, tab-separated: gameType, gameName, ip, port, guid and the id of the process
// that registered it; a host whose process has ended is left out, as the master server drops a host
// whose connection has closed. The master server address is kept and never dialled.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class HostData
	{
		public string gameName;
		public string[] ip;
		public int port;
		public bool useNat;
		public string guid;
	}

	public static class MasterServer
	{
		public static string ipAddress;
		public static int port;

		// This copy's entry in the list.
		static readonly string processGuid = Guid.NewGuid ().ToString ("N");
		static HostData[] polled = new HostData[0];

		static string FilePath {
			get {
				string dir = Environment.GetEnvironmentVariable ("MASTER_SERVER_DIR");
				if (string.IsNullOrEmpty (dir)) dir = Path.Combine (Path.GetTempPath (), "masterserver");
				Directory.CreateDirectory (dir);
				return Path.Combine (dir, "hosts.txt");
			}
		}

		static List<string[]> Lines ()
		{
			if (!File.Exists (FilePath)) return new List<string[]> ();
			return File.ReadAllLines (FilePath).Select (l => l.Split ('\t')).Where (f => f.Length == 6 && Running (f[5])).ToList ();
		}

		static bool Running (string processId)
		{
			try {
				return !Process.GetProcessById (int.Parse (processId)).HasExited;
			} catch (Exception) {
				return false;
			}
		}

		static void Write (IEnumerable<string[]> lines) { File.WriteAllLines (FilePath, lines.Select (f => string.Join ("\t", f))); }

		static HostData Data (string[] f) { return new HostData { gameName = f[1], ip = new[] { f[2] }, port = int.Parse (f[3]), guid = f[4] }; }

		// Adds or replaces this copy's entry, at the port it listens on as a server.
		public static void RegisterHost (string gameTypeName, string gameName)
		{
			List<string[]> lines = Lines ().Where (f => f[4] != processGuid).ToList ();
			lines.Add (new[] { gameTypeName, gameName.Replace ('\t', ' '), "127.0.0.1", Network.ListenPort.ToString (), processGuid, Environment.ProcessId.ToString () });
			Write (lines);
		}

		public static void UnregisterHost () { Write (Lines ().Where (f => f[4] != processGuid)); }

		// Reads the hosts of that game type; PollHostList returns them.
		public static void RequestHostList (string gameTypeName) { polled = Lines ().Where (f => f[0] == gameTypeName).Select (Data).ToArray (); }

		public static HostData[] PollHostList () { return polled; }

		// The host with that GUID, or null (Network.Connect by GUID).
		internal static HostData FindHost (string guid) { return Lines ().Where (f => f[4] == guid).Select (Data).FirstOrDefault (); }

		internal static void Reset ()
		{
			UnregisterHost ();
			polled = new HostData[0];
		}
	}
}
