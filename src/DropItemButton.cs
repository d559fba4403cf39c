/*
 * Removes the item shown in the Inspect Item panel from the bag of the player this peer owns, then
 * closes that panel.
 */
using UnityEngine;

public class DropItemButton : MonoBehaviour {
    GameObject player;

    void Update() {
        // The search repeats each frame until the owned player exists, so OnClick has an inventory
        // to use.
        if (player == null) FindPlayer();
    }

    void OnClick() {
        // Get the item
        Item item = GameObject.Find("Inspect Item").GetComponent<InspectItem>().ItemToInspect;

        // Remove from inventory
        player.GetComponent<Inventory>().RemoveFromBag(item);
        Debug.Log("Dropped " + item.Name);
        GameObject.Find("Inspect Item").SetActive(false);
    }

    void FindPlayer() {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject go in players) {
            NetworkView networkView = go.GetComponent<NetworkView>();

            // Check if this is our player
            if (networkView.isMine) {
                player = go;
            }
        }
    }
}
