/*
 * On click, uses the item shown in Inspect Item through ItemManager, then closes the panel.
 */
using UnityEngine;

public class UseItemButton : MonoBehaviour
{
	void Start ()
	{
	}
	
	void OnClick()
	{
		Item itemToUse = GameObject.Find("Inspect Item").GetComponent<InspectItem>().ItemToInspect;
		GameObject.Find("ItemManager").GetComponent<ItemManager>().Use(itemToUse);
		GameObject.Find("Inspect Item").SetActive(false);
	}
}
