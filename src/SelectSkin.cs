/*
 * On click, writes the chosen skin's integer as a single line to the skin file in the documents
 * folder, replacing its contents, then loads MainMenu.
 */
using UnityEngine;
using System.IO;

public class SelectSkin : MonoBehaviour
{
    public Skin SkinToSelect;

	private void OnClick()
	{
		SaveSkin();
		Application.LoadLevel("MainMenu");
	}
	
	private void SaveSkin()
	{
		using (StreamWriter writer = new StreamWriter(Inventory.GetDocumentsPath() + "/" + ClassManager.filename_skin))
		{
			// The file holds the number rather than the name, for example 2 for Frog.
			writer.WriteLine((int)SkinToSelect);
		}
	}
}
