using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lives on "Network Manager" in the world scene. Spawns the local player and loads tile scenes.
/// </summary>
public class NetworkManager : MonoBehaviour {

	// Game type registered with the master server
	public static string MasterGameName = "ActionRPGWorlds";
	// The world scene
	public static string StartScene = "World";
	// Set by a dedicated server start; SplashScreen and Connector clear it
	public static bool DedicatedServer {
		get { return PlayerPrefs.GetInt("DedicatedServer") == 1; }
	}

	public GameObject PlayerPrefab;
	public GameObject LocalPlayer;

	// Tile scenes already loaded
	private List<string> loadedLevels = new List<string>();

	// Use this for initialization
	void Start () {
		// A client arrives here already connected, with sending and the message queue
		// turned off by ConnectButton: turn them back on, then spawn.
		if (Network.peerType == NetworkPeerType.Client) {
			Network.isMessageQueueRunning = true;
			Network.SetSendingEnabled(0, true);
			SpawnPlayer();
		}
	}

	// Sent by ConnectionGUI once a host's server is up
	void OnNetworkLoadedLevel () {
		if (LocalPlayer == null) {
			SpawnPlayer();
		}
	}

	void SpawnPlayer () {
		LocalPlayer = (GameObject)Network.Instantiate(PlayerPrefab, transform.position, Quaternion.identity, 0);
		// The camera rig follows the player but must not turn with it.
		LocalPlayer.transform.FindChild("Camera Rig").parent = null;
	}

	// Loads a tile scene on top of the world, once
	[RPC]
	public void LoadLevel (string level) {
		if (loadedLevels.Contains(level)) {
			return;
		}
		loadedLevels.Add(level);
		Application.LoadLevelAdditive(level);
	}
}
