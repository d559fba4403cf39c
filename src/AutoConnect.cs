/*
 * Finds master-server hosts whose names mark them as official and tries to join each in turn,
 * falling back to loading the start scene. Start asks the master server for the host list and
 * schedules ConnectAttempt. While no official host has been polled, ConnectAttempt re-polls and
 * reschedules itself every three seconds. Each failed connection advances the attempt index and
 * retries at once, and the connecting flag blocks overlapping attempts.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoConnect : MonoBehaviour {
	
	private UILabel statusLabel;
	List<HostData> unofficialServers = new List<HostData> ();
	private int attempt = 0;
	
	private bool connecting;
	List<HostData> officialServers = new List<HostData> ();
	
	// Use this for initialization
	void Start () {
		MasterServer.RequestHostList(NetworkManager.MasterGameName);
		statusLabel = GameObject.Find("Status Label").GetComponent<UILabel>();
		FindServers();
		Invoke("ConnectAttempt", 3);

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void FindServers ()
	{
		HostData[] data = MasterServer.PollHostList ();
		// Go through all the hosts in the host list
		for(int i = 0; i < data.Length; i++) {
			Debug.Log (data[i].gameName.ToLower());
			// Matching is case-insensitive because the host name is lowercased before the
			// substring test.
			if(data[i].gameName.ToLower().Contains("ammonite official")) {
				officialServers.Add(data[i]);
			} 
		}
		
		// The found count is shown only when the poll returned at least one host of any kind.
		if(data.Length > 0) {
				statusLabel.text = "Found " + officialServers.Count + " world(s)";
		}

	}
	void ConnectAttempt() {
		if(connecting) return;
		if(officialServers.Count == 0) {
			FindServers();
			Invoke("ConnectAttempt", 3);
			return;
		}
		// With two official hosts, failures on attempts 0 and 1 leave attempt at 2, so a new world
		// is started.
		if(attempt >= officialServers.Count) {
			Debug.LogError("Starting new world");
			statusLabel.text = "Starting new world...";
			Application.LoadLevel(NetworkManager.StartScene);
			return;
		}
		statusLabel.text = "Connecting to world " + (attempt+1) + "...";
		connecting = true;
		HostData data = officialServers[attempt];
		Debug.Log(data.gameName);
		Network.useProxy = false;
		Network.Connect(data.ip, data.port);
		// Only the host's first address is saved, for ConnectGUI to prefill later.
		PlayerPrefs.SetString("LastIp", data.ip[0]);
	}

	void OnConnectedToServer ()
	{
		statusLabel.text = "Entering world " + (attempt+1) + "...";
		Application.LoadLevel(NetworkManager.StartScene);
	}

	void OnFailedToConnect (NetworkConnectionError error)
	{
		connecting = false;
		attempt++;
		Debug.LogError("Could not connect to server: " + error);
		ConnectAttempt ();
	}

}
