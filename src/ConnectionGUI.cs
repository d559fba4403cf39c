/*
 * While the peer is disconnected, each Update forces NAT on and the proxy off, starts a server on
 * listenPort, registers it with the master server under the saved player name and, on a
 * non-dedicated host, tells every GameObject the level has loaded.
 */
using UnityEngine;

public class ConnectionGUI : MonoBehaviour {

	private string			remoteIP		= "127.0.0.1";
	private int				remotePort		= 25000;

	private int				listenPort		= 25000;

	private bool			useNAT			= true;

	// Use this for initialization
	void Start () {
		Application.runInBackground = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (Network.peerType == NetworkPeerType.Disconnected) {

			useNAT		= true;
			Network.useProxy	= false;

			// Ensures a name is always saved, so the host title reads e.g. "Player's game".
			if(PlayerPrefs.GetString("PlayerName") == string.Empty) {
				PlayerPrefs.SetString("PlayerName", "Player");
			}
			string playerName = PlayerPrefs.GetString("PlayerName") + "'s game";
			// Dedicated servers take their connection limit from the MaxPlayers preference;
			// otherwise 15 connections are allowed.
			Network.InitializeServer(NetworkManager.DedicatedServer ? PlayerPrefs.GetInt("MaxPlayers") : 15, listenPort, useNAT);
			if (Network.peerType == NetworkPeerType.Server) MasterServer.RegisterHost(NetworkManager.MasterGameName, playerName);
			if(NetworkManager.DedicatedServer == false && Network.peerType == NetworkPeerType.Server) {
				foreach(GameObject gameObject in FindObjectsOfType(typeof(GameObject))) {
					gameObject.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
