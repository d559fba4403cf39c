/*
 * On click, asks the Connector object to connect with this button's configured IP, port and NAT
 * setting.
 */
using UnityEngine;

public class ServerButton : MonoBehaviour
{
    public string IP;
    public int Port;
    public bool UseNAT;

    void OnClick()
    {
        GameObject.Find("Connector").GetComponent<Connector>().Connect(IP, Port, UseNAT);
    }
}
