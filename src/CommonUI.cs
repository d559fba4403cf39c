/*
 * Keeps references to the pickup and unlock buttons, hides the shop buy screen at startup, and
 * tracks the player object this peer owns for other UI scripts.
 */
using UnityEngine;

public class CommonUI : MonoBehaviour {
    public GameObject pickUpButton;
    public GameObject unlockButton;
    public GameObject Player;
    public GameObject ShopBuyScreen;

	void Awake() {
        // Find the pickup and unlock buttons
        pickUpButton = GameObject.Find("PickUpButton");
        unlockButton = GameObject.Find("UnlockButton");
	}

    void Start() {
        this.ShopBuyScreen.SetActive(false);
    }

    void Update() {
        // Player stays null until a locally owned player object exists, so the tag search repeats
        // every frame until it succeeds.
        if (Player == null) FindPlayer();
    }

    void FindPlayer() {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject go in players) {
            NetworkView networkView = go.GetComponent<NetworkView>();

            // Check if this is our player
            if (networkView.isMine) {
                this.Player = go;
            }
        }
    }
}
