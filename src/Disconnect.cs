/*
 * Leaves the network game on click: a server drops its master server listing, every object except
 * IAPBuyer is destroyed, and MainMenu loads.
 */
using UnityEngine;
using System;

public class Disconnect : MonoBehaviour {
    void OnClick() {
        if (Network.peerType == NetworkPeerType.Server) MasterServer.UnregisterHost();
        Network.Disconnect(1000);
        UnityEngine.Object[] allObjects = GameObject.FindObjectsOfType(typeof(GameObject));
        foreach (GameObject obj in allObjects) {
            if (obj.name != "IAPBuyer") Destroy(obj);
        }
        Application.LoadLevel("MainMenu");
    }
}
