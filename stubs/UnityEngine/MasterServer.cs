// Stand-in for Unity's legacy networking master server (MasterServer, HostData); not the engine.
// The host list is one plain text file, hosts.txt, in the folder named by the environment
// variable MASTER_SERVER_DIR (default: <temp>/masterserver), shared by every copy on this machine.
// One line per host, tab-separated: gameType, gameName, ip, port, useNat, guid, pid.
// Lines of processes that no longer run are dropped. The master server address is kept and
// never dialled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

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
		const string DefaultIpAddress = "127.0.0.1";
		const int DefaultPort = 23466;

		public static string ipAddress = DefaultIpAddress;
		public static int port = DefaultPort;

		// This copy's entry in the list.
		static readonly string processGuid = Guid.NewGuid().ToString("N");
		static readonly int processId = Environment.ProcessId;
		static HostData[] polled = new HostData[0];
		static bool registered;

		class Entry
		{
			public string gameType;
			public HostData data;
			public int pid;
		}

		/// <summary>Adds (or replaces) this copy's entry, at the port it listens on as a server.</summary>
		public static void RegisterHost (string gameTypeName, string gameName)
		{
			if (Network.peerType != NetworkPeerType.Server) {
				Debug.Log("MasterServer.RegisterHost: not running as a server");
				return;
			}
			Entry mine = new Entry();
			mine.gameType = gameTypeName ?? "";
			mine.pid = processId;
			mine.data = new HostData();
			mine.data.gameName = gameName ?? "";
			mine.data.ip = new string[] { "127.0.0.1" };
			mine.data.port = Network.ListenPort;
			mine.data.useNat = false;
			mine.data.guid = processGuid;
			Update(list => {
				list.RemoveAll(e => e.data.guid == processGuid);
				list.Add(mine);
			});
			registered = true;
		}

		/// <summary>Removes this copy's entry.</summary>
		public static void UnregisterHost ()
		{
			if (!registered) return;
			registered = false;
			if (!File.Exists(FilePath)) return;
			Update(list => list.RemoveAll(e => e.data.guid == processGuid));
		}

		/// <summary>Reads the hosts of that game type; PollHostList returns them.</summary>
		public static void RequestHostList (string gameTypeName)
		{
			List<HostData> found = new List<HostData>();
			foreach (Entry e in Read()) {
				if (e.gameType == (gameTypeName ?? "")) found.Add(e.data);
			}
			polled = found.ToArray();
		}

		/// <summary>The hosts that RequestHostList last read (none before).</summary>
		public static HostData[] PollHostList ()
		{
			return (HostData[])polled.Clone();
		}

		/// <summary>The host with that GUID, of any game type, or null (Network.Connect by GUID).</summary>
		internal static HostData FindHost (string guid)
		{
			if (string.IsNullOrEmpty(guid)) return null;
			foreach (Entry e in Read()) {
				if (e.data.guid == guid) return e.data;
			}
			return null;
		}

		/// <summary>Network.Reset: leaves the list and forgets what was read.</summary>
		internal static void Reset ()
		{
			UnregisterHost();
			polled = new HostData[0];
			ipAddress = DefaultIpAddress;
			port = DefaultPort;
		}

		// ---- the file ----

		static string FilePath {
			get {
				string dir = Environment.GetEnvironmentVariable("MASTER_SERVER_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "masterserver");
				return Path.Combine(dir, "hosts.txt");
			}
		}

		static List<Entry> Read ()
		{
			string path = FilePath;
			if (!File.Exists(path)) return new List<Entry>();
			using (FileStream fs = Open(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
				if (fs == null) return new List<Entry>();
				return Parse(fs);
			}
		}

		// Read, change and write back under an exclusive lock, so that two copies do not mix.
		static void Update (Action<List<Entry>> change)
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (FileStream fs = Open(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None)) {
				if (fs == null) {
					Debug.Log("MasterServer: cannot open " + path);
					return;
				}
				List<Entry> list = Parse(fs);
				change(list);
				StringBuilder sb = new StringBuilder();
				foreach (Entry e in list) {
					sb.Append(Clean(e.gameType)).Append('\t')
						.Append(Clean(e.data.gameName)).Append('\t')
						.Append(Clean(string.Join(",", e.data.ip ?? new string[0]))).Append('\t')
						.Append(e.data.port).Append('\t')
						.Append(e.data.useNat ? "True" : "False").Append('\t')
						.Append(Clean(e.data.guid)).Append('\t')
						.Append(e.pid).Append('\n');
				}
				byte[] bytes = new UTF8Encoding(false).GetBytes(sb.ToString());
				fs.SetLength(0);
				fs.Position = 0;
				fs.Write(bytes, 0, bytes.Length);
				fs.Flush(true);
			}
		}

		// Another copy may hold the lock for a moment: retry for up to about two seconds.
		static FileStream Open (string path, FileMode mode, FileAccess access, FileShare share)
		{
			for (int attempt = 0; ; attempt++) {
				try {
					return new FileStream(path, mode, access, share);
				} catch (FileNotFoundException) {
					return null;
				} catch (DirectoryNotFoundException) {
					return null;
				} catch (IOException) {
					if (attempt >= 100) return null;
					Thread.Sleep(20);
				}
			}
		}

		static List<Entry> Parse (Stream s)
		{
			List<Entry> list = new List<Entry>();
			StreamReader reader = new StreamReader(s, new UTF8Encoding(false), false, 4096, true);
			string line;
			while ((line = reader.ReadLine()) != null) {
				if (line.Trim().Length == 0) continue;
				string[] f = line.Split('\t');
				if (f.Length < 6) continue;
				int hostPort;
				if (!int.TryParse(f[3], out hostPort)) continue;
				Entry e = new Entry();
				e.gameType = f[0];
				e.data = new HostData();
				e.data.gameName = f[1];
				e.data.ip = f[2].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				e.data.port = hostPort;
				e.data.useNat = f[4].Trim() == "1" || f[4].Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
				e.data.guid = f[5];
				if (f.Length > 6) int.TryParse(f[6], out e.pid);
				if (e.pid > 0 && !IsRunning(e.pid)) continue; // its copy is gone
				list.Add(e);
			}
			return list;
		}

		static bool IsRunning (int pid)
		{
			if (pid == processId) return true;
			try {
				using (System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(pid)) return !p.HasExited;
			} catch (Exception) {
				return false;
			}
		}

		static string Clean (string s)
		{
			if (s == null) return "";
			return s.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
		}
	}
}
