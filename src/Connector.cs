/*
 * Starts a client connection either by address or by a master-server host record, shows the
 * Connecting label, saves the address as LastIp, and loads the start scene once Unity reports the
 * connection.
 */
using UnityEngine;

public class Connector : MonoBehaviour {

	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt("DedicatedServer", 0);
	}


	public void Connect(string ip, int port, bool useNAT) {
		Network.useProxy = useNAT;
		Network.Connect(ip, port);
		PlayerPrefs.SetString("LastIp", ip);

		GameObject.Find("Connecting").GetComponent<UILabel>().enabled = true;


	}

	public void Connect(HostData element) {
		GameObject.Find("Connecting").GetComponent<UILabel>().enabled = true;
		Network.useProxy = element.useNat;
		// Connects by the host's GUID; only the first of its listed IPs is saved.
		Network.Connect(element.guid);
		PlayerPrefs.SetString("LastIp", element.ip[0]);

	}

	void OnConnectedToServer() {
		Debug.Log ("Connected!!!");
		Application.LoadLevel(NetworkManager.StartScene);
	}

	void OnFailedToConnect(NetworkConnectionError error) {
		Debug.Log ("Could not connect to server: " + error);
	}

}
