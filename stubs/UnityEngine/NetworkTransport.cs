// Stand-in for Unity's legacy networking transport (Network's connection side, NetworkPlayer,
// NetworkPeerType, NetworkConnectionError); not the engine. A server listens on a TCP port on
// 127.0.0.1 and a client dials it; only the connect, the server's one-byte answer (taken or full)
// and the close cross between copies (no RPC traffic). The proxy and NAT facilitator addresses are
// kept and never dialled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

	public enum NetworkConnectionError
	{
		NoError = 0,
		ConnectionFailed = 15,
		TooManyConnectedPlayers = 18,
		AlreadyConnectedToAnotherServer = -1,
		CreateSocketOrThreadFailure = -2
	}

	public struct NetworkPlayer
	{
		public string ipAddress;
	}

	public static partial class Network
	{
		static NetworkPeerType state = NetworkPeerType.Disconnected;
		static int generation;                  // bumped by every Connect and Disconnect
		static TcpListener listener;
		static int listenPort, maxConnections, failedPort = -1;
		// Filled by the accept thread, under its own lock.
		static List<TcpClient> clients = new List<TcpClient> ();
		static TcpClient server;

		public static bool useProxy;
		public static string proxyIP;
		public static int proxyPort;
		public static string natFacilitatorIP;
		public static int natFacilitatorPort;

		public static NetworkPeerType peerType { get { return state; } }
		public static NetworkPlayer player { get { return new NetworkPlayer { ipAddress = "127.0.0.1" }; } }
		internal static int ListenPort { get { return listenPort; } }

		// On a server the clients still connected; on a client the server.
		public static NetworkPlayer[] connections {
			get {
				if (state == NetworkPeerType.Client) return new[] { Peer (server) };
				lock (clients) {
					Prune ();
					return clients.Select (Peer).ToArray ();
				}
			}
		}

		static NetworkPlayer Peer (TcpClient c) { return new NetworkPlayer { ipAddress = ((IPEndPoint)c.Client.RemoteEndPoint).Address.ToString () }; }

		// Clients send nothing, so a readable socket with no data has been closed. Under the lock.
		static void Prune ()
		{
			foreach (TcpClient c in clients.Where (c => c.Client.Poll (0, SelectMode.SelectRead) && c.Client.Available == 0).ToList ()) {
				c.Close ();
				clients.Remove (c);
			}
		}

		public static NetworkConnectionError InitializeServer (int connections, int port, bool useNat)
		{
			if (state != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			TcpListener l = new TcpListener (IPAddress.Loopback, port);
			try {
				l.Start ();
			} catch (SocketException e) {
				// Logged once, not every frame that tries again.
				if (failedPort != port) Debug.Log ("Failed to initialize network interface. Is the listen port (" + port + ") already in use? " + e.Message);
				failedPort = port;
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			failedPort = -1;
			listener = l;
			listenPort = port;
			maxConnections = connections;
			state = NetworkPeerType.Server;
			new Thread (() => Accept (l)) { IsBackground = true }.Start ();
			return NetworkConnectionError.NoError;
		}

		static void Accept (TcpListener l)
		{
			try {
				while (true) {
					TcpClient c = l.AcceptTcpClient ();
					lock (clients) {
						// The answer is 1 when taken; past the player limit it is 0 and the connection is closed.
						Prune ();
						bool taken = clients.Count < maxConnections;
						try {
							c.GetStream ().Write (new[] { (byte)(taken ? 1 : 0) }, 0, 1);
						} catch (Exception) {
							taken = false;
						}
						if (taken) clients.Add (c);
						else c.Close ();
					}
				}
			} catch (Exception) {
				// The listener was stopped.
			}
		}

		public static NetworkConnectionError Connect (string IP, int remotePort) { return Connect (new[] { IP }, remotePort); }

		// Tries the addresses in order and keeps the first that answers.
		public static NetworkConnectionError Connect (string[] IPs, int remotePort)
		{
			return BeginConnect (() => IPs.Select (ip => Dial (ip, remotePort)).FirstOrDefault (c => c != null));
		}

		// Looks the GUID up in the master server's host list and dials that host.
		public static NetworkConnectionError Connect (string GUID)
		{
			return BeginConnect (() => {
				HostData host = MasterServer.FindHost (GUID);
				return host == null ? null : Dial (host.ip[0], host.port);
			});
		}

		// Dials on another thread; a frame or more later scripts hear OnConnectedToServer or
		// OnFailedToConnect. Once a taken connection closes, this copy is Disconnected again.
		static NetworkConnectionError BeginConnect (Func<TcpClient> dial)
		{
			if (state != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			int attempt = ++generation;
			state = NetworkPeerType.Connecting;
			new Thread (() => {
				TcpClient c = dial ();
				NetworkConnectionError error = c == null ? NetworkConnectionError.ConnectionFailed : Answer (c);
				Host.Post (() => {
					if (attempt != generation) {
						if (c != null) c.Close ();
					} else if (error != NetworkConnectionError.NoError) {
						if (c != null) c.Close ();
						state = NetworkPeerType.Disconnected;
						Host.Broadcast ("OnFailedToConnect", error);
					} else {
						server = c;
						state = NetworkPeerType.Client;
						Host.Broadcast ("OnConnectedToServer", null);
					}
				});
				if (error != NetworkConnectionError.NoError) return;
				// The server sends nothing more, so this read ends when either side closes.
				try {
					c.GetStream ().Read (new byte[1], 0, 1);
				} catch (Exception) {
				}
				Host.Post (() => {
					if (attempt == generation) Disconnect (0);
				});
			}) { IsBackground = true }.Start ();
			return NetworkConnectionError.NoError;
		}

		// The server's answer: 1 taken, 0 full; none within 2 s is a failed connection.
		static NetworkConnectionError Answer (TcpClient c)
		{
			byte[] answer = new byte[1];
			try {
				c.ReceiveTimeout = 2000;
				int read = c.GetStream ().Read (answer, 0, 1);
				c.ReceiveTimeout = 0;
				if (read == 1) return answer[0] == 1 ? NetworkConnectionError.NoError : NetworkConnectionError.TooManyConnectedPlayers;
			} catch (Exception) {
			}
			return NetworkConnectionError.ConnectionFailed;
		}

		static TcpClient Dial (string host, int port)
		{
			TcpClient c = new TcpClient ();
			try {
				if (c.ConnectAsync (host, port).Wait (2000) && c.Connected) return c;
			} catch (Exception) {
			}
			c.Close ();
			return null;
		}

		public static void Disconnect (int timeout)
		{
			generation++;
			if (listener != null) listener.Stop ();
			listener = null;
			lock (clients) {
				foreach (TcpClient c in clients) c.Close ();
				clients.Clear ();
			}
			if (server != null) server.Close ();
			server = null;
			state = NetworkPeerType.Disconnected;
		}

		internal static void Reset ()
		{
			Disconnect (0);
			failedPort = -1;
			MasterServer.Reset ();
		}
	}
}
