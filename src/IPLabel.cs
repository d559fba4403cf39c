using UnityEngine;

public class IPLabel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // Set every frame, so the label follows any change of the local address.
	    GetComponent<UILabel>().text = "IP: " + Network.player.ipAddress;
	}
}
