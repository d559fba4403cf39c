/*
 * Tests hosting and joining against the master server folder that World sets, with a second game
 * process from OtherCopy where something must listen. Each test sets PlayerPrefs before loading a
 * scene, so the scene reads them as it starts. It then waits with w.Until for the peer type, the
 * local player or a log line, each bounded in seconds. OtherCopy.Hosts is used to see what has
 * been put on the host list or taken off it. Where both are used, the inner OtherCopy is disposed
 * and its process killed before the World resets Host.
 */
using System;
using UnityEngine;
using Xunit;

// Hosting and joining worlds, two copies on this machine.
public class NetworkTests
{
	[Fact]
	public void OpeningTheWorldHostsUnderThePlayersName ()
	{
		using (World w = new World ()) {
			// The name is set before the start scene loads, since the listed game name is built
			// from it with "'s game" after it.
			PlayerPrefs.SetString ("PlayerName", "Robin");
			w.Load (NetworkManager.StartScene);
			Assert.Equal (NetworkPeerType.Server, Network.peerType);
			HostData host = Assert.Single (OtherCopy.Hosts ());
			Assert.Equal ("Robin's game", host.gameName);
			// The host is expected on port 25000; a later test finds nothing answering on 25001.
			Assert.Equal (25000, host.port);
			Assert.True (w.Player.networkView.isMine);
			Assert.Equal ("IP: 127.0.0.1", w.Text ("IP Label"));
			w.NoErrors ();
		}
	}

	[Fact]
	public void DedicatedServerSpawnsNobody ()
	{
		using (World w = new World ()) {
			// A dedicated server still becomes the server but creates no local player, so w.Player
			// is null and nothing is tagged Player.
			PlayerPrefs.SetInt ("DedicatedServer", 1);
			PlayerPrefs.SetInt ("MaxPlayers", 4);
			w.Load (NetworkManager.StartScene);
			Assert.Equal (NetworkPeerType.Server, Network.peerType);
			Assert.Null (w.Player);
			Assert.Empty (GameObject.FindGameObjectsWithTag ("Player"));
			// With no player, the stats screen has nothing to show.
			w.Press (KeyCode.C);
			Host.Frame ();
			Assert.Equal (string.Empty, w.Text ("StatsLabel"));
			w.NoErrors ();
		}
	}

	[Fact]
	public void JoinByTypedAddress ()
	{
		using (World w = new World ()) {
			// LastIp prefills the field with a partial address, and one typed character completes
			// it to the loopback address.
			PlayerPrefs.SetString ("LastIp", "127.0.0.");
			w.Load ("Connect");
			ConnectGUI field = Camera.main.GetComponent<ConnectGUI> ();
			Assert.Equal ("127.0.0.", field.ipAddress);
			Host.Type ("1");
			Host.Frame ();
			Assert.Equal ("127.0.0.1", field.ipAddress);

			// Nothing listens yet: the player stays on this screen.
			w.Click ("Connect");
			// Connect shows the Connecting label and saves the address to LastIp before any answer
			// comes; the failure arrives later as a log line, within 5 s, and the scene stays on
			// Connect.
			Assert.True (w.Get<UILabel> ("Connecting").enabled);
			Assert.Equal ("127.0.0.1", PlayerPrefs.GetString ("LastIp"));
			w.Until (() => w.Log.Exists (l => l.StartsWith ("Could not connect to server")), 5);
			Assert.Equal ("Connect", Application.loadedLevelName);

			// Thirty digits typed after the nine characters leave exactly 20, so the field holds
			// at most 20; twenty backspaces then clear it fully before the loopback address is
			// typed.
			Host.Type (new string ('9', 30));
			Host.Frame ();
			Assert.Equal (20, field.ipAddress.Length);
			Host.Type (new string ('\b', 20) + "127.0.0.1");
			Host.Frame ();

			// With the other copy hosting on this machine, the same address now connects: the wait
			// ends once this copy is a client with a local player.
			using (new OtherCopy (w, "Sam")) {
				w.Click ("Connect");
				w.Until (() => Network.peerType == NetworkPeerType.Client && w.Player != null, 5);
				Assert.Equal (NetworkManager.StartScene, Application.loadedLevelName);
				Assert.True (Network.isMessageQueueRunning);
				Assert.True (w.Player.networkView.isMine);
			}
		}
	}

	[Fact]
	public void ServerButtonAndConnectorJoin ()
	{
		using (World w = new World ())
		using (new OtherCopy (w, "Kim")) {
			w.Load ("Connect");
			// Port 25001 must fail with ConnectionFailed in the log before the Server Button is
			// tried.
			w.Get<Connector> ("Connector").Connect ("127.0.0.1", 25001, false);
			w.Until (() => w.Log.Exists (l => l == "Could not connect to server: ConnectionFailed"), 5);

			w.Click ("Server Button");
			w.Until (() => Network.peerType == NetworkPeerType.Client && w.Player != null, 5);

			// Leaving through the menu disconnects, so the second join starts unconnected; it uses
			// the host-list entry found by game name instead of an address.
			w.Press (KeyCode.Escape);
			w.Click ("Menu/Disconnect");
			w.Load ("Connect");
			HostData kim = Array.Find (OtherCopy.Hosts (), h => h.gameName == "Kim's game");
			w.Get<Connector> ("Connector").Connect (kim);
			w.Until (() => Network.peerType == NetworkPeerType.Client && w.Player != null, 5);
			Assert.Equal (NetworkManager.StartScene, Application.loadedLevelName);
		}
	}

	[Fact]
	public void AutoConnectEntersAnOfficialWorld ()
	{
		using (World w = new World ())
		using (new OtherCopy (w, "Ammonite Official")) {
			w.Load ("AutoConnect");
			// With one official host listed, the status shows the count at once and turns to the
			// connecting message after 3 s.
			Assert.Equal ("Found 1 world(s)", w.Text ("Status Label"));
			Host.Run (3);
			Assert.Equal ("Connecting to world 1...", w.Text ("Status Label"));
			w.Until (() => Network.peerType == NetworkPeerType.Client && w.Player != null, 5);
			Assert.Equal (NetworkManager.StartScene, Application.loadedLevelName);
		}
	}

	[Fact]
	public void AutoConnectStartsANewWorldWhenEveryOfficialOneFails ()
	{
		using (World w = new World ()) {
			// An official host that went away without leaving the list.
			PlayerPrefs.SetString ("PlayerName", "Ammonite Official");
			// Hosting first puts an official entry on the list. Disconnecting after AutoConnect
			// loads leaves nothing to answer it, so AutoConnect must log "Error: Starting new
			// world", load the start scene and become the server.
			w.Load (NetworkManager.StartScene);
			w.Load ("AutoConnect");
			Network.Disconnect (0);
			Host.Run (3);
			w.Until (() => Application.loadedLevelName == NetworkManager.StartScene, 5);
			Assert.Contains ("Error: Starting new world", w.Log);
			w.Until (() => Network.peerType == NetworkPeerType.Server, 1);
		}
	}

	[Fact]
	public void DisconnectLeavesTheListAndReturnsToTheMenu ()
	{
		using (World w = new World (NetworkManager.StartScene)) {
			// An object named IAPBuyer, kept with DontDestroyOnLoad, must still exist after the
			// disconnect. Meanwhile the HUD is gone and the host list is empty.
			GameObject buyer = new GameObject ("IAPBuyer");
			UnityEngine.Object.DontDestroyOnLoad (buyer);
			Assert.Single (OtherCopy.Hosts ());
			w.Press (KeyCode.Escape);
			w.Click ("Menu/Disconnect");
			Assert.Equal ("MainMenu", Application.loadedLevelName);
			Assert.Equal (NetworkPeerType.Disconnected, Network.peerType);
			Assert.Empty (OtherCopy.Hosts ());
			Assert.True (buyer != null);
			Assert.Null (w.Find ("HUD"));
			w.NoErrors ();
		}
	}
}
