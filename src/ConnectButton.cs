/*
 * Connects to a typed IP address when clicked and, once connected, loads the configured level. It
 * also receives server RPCs that store game settings in PlayerPrefs. Awake points the master
 * server, NAT facilitator and proxy at fixed endpoints before any connection is made. OnClick
 * reads the address from the main camera's ConnectGUI.
 */
using UnityEngine;

public class ConnectButton : MonoBehaviour
{
    public string LevelName;

    private int port = 25000;
    private bool useNAT = true;

    void Awake()
    {
        MasterServer.ipAddress = "203.0.113.24";
        MasterServer.port = 23466;
        Network.natFacilitatorIP = "203.0.113.24";
        Network.natFacilitatorPort = 50005;

        Network.proxyIP = "203.0.113.24";
        Network.proxyPort = 10746;
   }

	// Use this for initialization
	void Start ()
	{
	}
	
	void OnClick ()
	{
	    string ipAddress = Camera.main.GetComponent<ConnectGUI>().ipAddress;
        Connect(ipAddress);
	}

    void Connect(string ipAddress)
    {
        GameObject.Find("Connecting").GetComponent<UILabel>().enabled = true;
        // A missing UseNAT preference reads as 0, so the proxy is used unless that preference
        // holds a nonzero value.
        useNAT = PlayerPrefs.GetInt("UseNAT") == 0;
        Network.useProxy = useNAT;
        Network.Connect(ipAddress, port);
        PlayerPrefs.SetString("LastIp", ipAddress);
    }

    void OnConnectedToServer()
    {
        Network.SetSendingEnabled(0, false);
        // Pausing the message queue stops incoming network messages from being processed while the
        // new level loads.
        Network.isMessageQueueRunning = false;
        Debug.Log("Connected!!!");
        Application.LoadLevel(LevelName);
    }

    [RPC]
    void SetLevel(string level)
    {
    }

    [RPC]
    void SetScore(int found, int max)
    {
        PlayerPrefs.SetInt("PagesFound", found);
        PlayerPrefs.SetInt("MaxPages", max);
    }

    [RPC]
    void SetGameType(int gameType)
    {
        Debug.Log("Setting game type");
        PlayerPrefs.SetInt("GameType", gameType);
    }

    [RPC]
    void SetTeamScore(int redScore, int blueScore)
    {
        Debug.Log("Setting team score");
        PlayerPrefs.SetInt("RedScore", redScore);
        PlayerPrefs.SetInt("BlueScore", blueScore);
    }
}
