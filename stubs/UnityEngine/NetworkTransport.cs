// Stand-in for Unity's legacy networking transport (Network's connection side, NetworkPlayer,
// NetworkPeerType, NetworkConnectionError); not the engine. A server listens on a TCP port on
// 127.0.0.1 and a client dials it; only the TCP connect itself crosses between copies (no RPC
// traffic). The proxy and NAT facilitator addresses are kept and never dialled.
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
				if (state == NetworkPeerType.Client) return new[] { player };
				lock (clients) {
					// Nothing is ever sent, so a readable socket with no data has been closed.
					foreach (TcpClient c in clients.Where (c => c.Client.Poll (0, SelectMode.SelectRead) && c.Client.Available == 0).ToList ()) {
						c.Close ();
						clients.Remove (c);
					}
					return clients.Select (c => player).ToArray ();
				}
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
			Host.Post (() => Host.Broadcast ("OnServerInitialized", null));
			return NetworkConnectionError.NoError;
		}

		static void Accept (TcpListener l)
		{
			try {
				while (true) {
					TcpClient c = l.AcceptTcpClient ();
					lock (clients) {
						// Past the player limit the connection is closed at once.
						if (clients.Count < maxConnections) clients.Add (c);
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

		// Dials on another thread; a frame or more later scripts hear OnConnectedToServer or OnFailedToConnect.
		static NetworkConnectionError BeginConnect (Func<TcpClient> dial)
		{
			if (state != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			int attempt = ++generation;
			state = NetworkPeerType.Connecting;
			new Thread (() => {
				TcpClient c = dial ();
				Host.Post (() => {
					if (attempt != generation) {
						if (c != null) c.Close ();
					} else if (c == null) {
						state = NetworkPeerType.Disconnected;
						Host.Broadcast ("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
					} else {
						server = c;
						state = NetworkPeerType.Client;
						Host.Broadcast ("OnConnectedToServer", null);
					}
				});
			}) { IsBackground = true }.Start ();
			return NetworkConnectionError.NoError;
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
