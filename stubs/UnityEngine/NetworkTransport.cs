// Stand-in for Unity's legacy networking transport (Network's connection side, NetworkPlayer,
// NetworkPeerType, NetworkConnectionError); not the engine. A server listens on a TCP port on
// 127.0.0.1 and a client dials it; only the TCP connect itself crosses between copies (no RPC
// traffic). The proxy and NAT facilitator addresses are kept and never dialled.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
	public enum NetworkPeerType
	{
		Disconnected = 0,
		Server = 1,
		Client = 2,
		Connecting = 3
	}

	public enum NetworkConnectionError
	{
		NoError = 0,
		ConnectionFailed = 15,
		TooManyConnectedPlayers = 18,
		AlreadyConnectedToAnotherServer = -1,
		CreateSocketOrThreadFailure = -2,
		IncorrectParameters = -3
	}

	/// <summary>One peer of the game: the server, or a connected client.</summary>
	public struct NetworkPlayer
	{
		private readonly string _ipAddress;
		private readonly int _port;

		internal NetworkPlayer (string ipAddress, int port)
		{
			_ipAddress = ipAddress;
			_port = port;
		}

		public string ipAddress { get { return _ipAddress; } }
		public int port { get { return _port; } }
	}

	public static partial class Network
	{
		const string LocalAddress = "127.0.0.1";
		const int DialTimeoutMs = 2000;

		// Everything below is touched on the main thread only, except clients (under sync),
		// which the accept thread fills.
		static readonly object sync = new object();
		static volatile NetworkPeerType _peerType = NetworkPeerType.Disconnected;
		static int generation;                 // bumped by every Connect, InitializeServer and Disconnect
		static TcpListener listener;           // server
		static int listenPort;
		static int maxConnections;
		static readonly List<KeyValuePair<TcpClient, NetworkPlayer>> clients = new List<KeyValuePair<TcpClient, NetworkPlayer>>();
		static TcpClient serverSocket;         // client: the open connection to the server
		static NetworkPlayer serverPlayer;
		static int lastFailedListenPort = -1;   // logs a failing InitializeServer once, not every frame

		public static bool useProxy;
		public static string proxyIP = "";
		public static int proxyPort;
		public static string natFacilitatorIP = "";
		public static int natFacilitatorPort;

		public static NetworkPeerType peerType { get { return _peerType; } }

		/// <summary>This copy: the server's port when serving.</summary>
		public static NetworkPlayer player {
			get { return new NetworkPlayer(LocalAddress, _peerType == NetworkPeerType.Server ? listenPort : 0); }
		}

		/// <summary>On a server the connected clients; on a client the server; else none.</summary>
		public static NetworkPlayer[] connections {
			get {
				if (_peerType == NetworkPeerType.Server) {
					lock (sync) {
						DropClosedClients();
						NetworkPlayer[] result = new NetworkPlayer[clients.Count];
						for (int i = 0; i < clients.Count; i++) result[i] = clients[i].Value;
						return result;
					}
				}
				if (_peerType == NetworkPeerType.Client) return new NetworkPlayer[] { serverPlayer };
				return new NetworkPlayer[0];
			}
		}

		/// <summary>The port this copy listens on as a server (MasterServer.RegisterHost lists it).</summary>
		internal static int ListenPort { get { return listenPort; } }

		public static NetworkConnectionError InitializeServer (int connections, int listenPort, bool useNat)
		{
			if (_peerType != NetworkPeerType.Disconnected) {
				Debug.Log("Network.InitializeServer: already " + _peerType);
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			if (listenPort <= 0 || listenPort > 65535) return NetworkConnectionError.IncorrectParameters;

			TcpListener l = new TcpListener(IPAddress.Loopback, listenPort);
			try {
				l.Start();
			} catch (SocketException e) {
				if (lastFailedListenPort != listenPort) {
					Debug.Log("Failed to initialize network interface. Is the listen port (" + listenPort + ") already in use? " + e.Message);
					lastFailedListenPort = listenPort;
				}
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			lastFailedListenPort = -1;

			int gen = ++generation;
			lock (sync) {
				listener = l;
				clients.Clear();
				maxConnections = Math.Max(0, connections);
			}
			Network.listenPort = listenPort;
			_peerType = NetworkPeerType.Server;

			Thread accept = new Thread(() => AcceptLoop(l));
			accept.IsBackground = true;
			accept.Name = "Network server " + listenPort;
			accept.Start();

			Host.Post(() => {
				if (gen == generation && _peerType == NetworkPeerType.Server) Host.Broadcast("OnServerInitialized", null);
			});
			return NetworkConnectionError.NoError;
		}

		static void AcceptLoop (TcpListener l)
		{
			while (true) {
				TcpClient c;
				try {
					c = l.AcceptTcpClient();
				} catch (Exception) {
					return; // the listener was stopped
				}
				lock (sync) {
					if (listener != l) { c.Close(); return; }
					DropClosedClients();
					if (clients.Count >= maxConnections) { c.Close(); continue; } // server full
					IPEndPoint remote = c.Client.RemoteEndPoint as IPEndPoint;
					string ip = remote != null ? remote.Address.ToString() : LocalAddress;
					if (ip.StartsWith("::ffff:")) ip = ip.Substring(7);
					int port = remote != null ? remote.Port : 0;
					clients.Add(new KeyValuePair<TcpClient, NetworkPlayer>(c, new NetworkPlayer(ip, port)));
				}
			}
		}

		// Caller holds sync. Nothing is ever sent, so a readable socket with no data has been closed.
		static void DropClosedClients ()
		{
			for (int i = clients.Count - 1; i >= 0; i--) {
				TcpClient c = clients[i].Key;
				bool closed;
				try {
					closed = c.Client == null || (c.Client.Poll(0, SelectMode.SelectRead) && c.Client.Available == 0);
				} catch (Exception) {
					closed = true;
				}
				if (closed) {
					c.Close();
					clients.RemoveAt(i);
				}
			}
		}

		public static NetworkConnectionError Connect (string IP, int remotePort)
		{
			return Connect(new string[] { IP }, remotePort);
		}

		/// <summary>Tries the addresses in order and keeps the first that answers.</summary>
		public static NetworkConnectionError Connect (string[] IPs, int remotePort)
		{
			string[] ips = IPs == null ? new string[0] : (string[])IPs.Clone();
			return BeginConnect(() => {
				foreach (string ip in ips) {
					TcpClient c = Dial(ip, remotePort);
					if (c != null) return c;
				}
				return null;
			});
		}

		/// <summary>Looks the GUID up in the master server's host list and dials that host.</summary>
		public static NetworkConnectionError Connect (string GUID)
		{
			return BeginConnect(() => {
				HostData host = MasterServer.FindHost(GUID);
				if (host == null || host.ip == null) return null;
				foreach (string ip in host.ip) {
					TcpClient c = Dial(ip, host.port);
					if (c != null) return c;
				}
				return null;
			});
		}

		static NetworkConnectionError BeginConnect (Func<TcpClient> dial)
		{
			if (_peerType != NetworkPeerType.Disconnected) {
				Debug.Log("Network.Connect: already " + _peerType);
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			int gen = ++generation;
			_peerType = NetworkPeerType.Connecting;

			Thread t = new Thread(() => {
				TcpClient c = null;
				try { c = dial(); } catch (Exception) { c = null; }
				Host.Post(() => FinishConnect(gen, c));
			});
			t.IsBackground = true;
			t.Name = "Network.Connect";
			t.Start();
			return NetworkConnectionError.NoError;
		}

		// Main thread, a frame or more after Connect.
		static void FinishConnect (int gen, TcpClient c)
		{
			if (gen != generation || _peerType != NetworkPeerType.Connecting) {
				if (c != null) c.Close(); // disconnected or reset meanwhile
				return;
			}
			if (c == null) {
				_peerType = NetworkPeerType.Disconnected;
				Host.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
				return;
			}
			IPEndPoint remote = c.Client.RemoteEndPoint as IPEndPoint;
			string ip = remote != null ? remote.Address.ToString() : LocalAddress;
			if (ip.StartsWith("::ffff:")) ip = ip.Substring(7);
			serverSocket = c;
			serverPlayer = new NetworkPlayer(ip, remote != null ? remote.Port : 0);
			_peerType = NetworkPeerType.Client;
			Host.Broadcast("OnConnectedToServer", null);
		}

		static TcpClient Dial (string host, int port)
		{
			if (string.IsNullOrEmpty(host) || host.Trim().Length == 0 || port <= 0 || port > 65535) return null;
			TcpClient c = new TcpClient();
			try {
				using (CancellationTokenSource cts = new CancellationTokenSource(DialTimeoutMs)) {
					c.ConnectAsync(host.Trim(), port, cts.Token).AsTask().Wait();
				}
				if (c.Connected) return c;
			} catch (Exception) {
			}
			c.Close();
			return null;
		}

		/// <summary>Closes the listener or the connection and every socket.</summary>
		public static void Disconnect (int timeout)
		{
			generation++;
			lock (sync) {
				if (listener != null) {
					try { listener.Stop(); } catch (Exception) { }
					listener = null;
				}
				foreach (KeyValuePair<TcpClient, NetworkPlayer> c in clients) c.Key.Close();
				clients.Clear();
			}
			if (serverSocket != null) {
				serverSocket.Close();
				serverSocket = null;
			}
			serverPlayer = default(NetworkPlayer);
			listenPort = 0;
			_peerType = NetworkPeerType.Disconnected;
		}

		/// <summary>Disconnects everything and clears the state (Host.Reset).</summary>
		internal static void Reset ()
		{
			Disconnect(0);
			lastFailedListenPort = -1;
			useProxy = false;
			proxyIP = "";
			proxyPort = 0;
			natFacilitatorIP = "";
			natFacilitatorPort = 0;
			MasterServer.Reset();
		}
	}
}
