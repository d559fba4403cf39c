using UnityEngine;

public class ToggleInventory : MonoBehaviour
{
	private GameObject inventoryScreen;
	
	void Start ()
	{
		// Find only sees active objects, so the screen must be active when this Start runs.
		inventoryScreen = GameObject.Find("Inventory Screen");
		inventoryScreen.SetActive(false);
	}
	
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.I))
		{
			Toggle();
		}
	}
	
	void OnClick()
	{
		Toggle();
	}
	
	private void Toggle()
	{
		if (inventoryScreen.activeSelf)
		{
			inventoryScreen.SetActive(false);
		}
		else
		{
			inventoryScreen.SetActive(true);
			inventoryScreen.GetComponent<InventoryScreen>().Selling = false;
		}
	}
}
