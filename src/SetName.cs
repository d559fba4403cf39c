using UnityEngine;
using System.IO;

/// <summary>
/// On click, saves the text of the object named Input to the name file, replacing its contents,
/// then loads MainMenu. EnterNameGUI reads this file back and keeps at most twelve characters.
/// </summary>
public class SetName : MonoBehaviour
{
	private void OnClick()
	{
		string enteredName = GameObject.Find("Input").GetComponent<UIInput>().text;
		SaveName(enteredName);
		Application.LoadLevel("MainMenu");
	}
	
	private void SaveName(string enteredname)
	{
		using (StreamWriter writer = new StreamWriter(Inventory.GetDocumentsPath() + "/" + ClassManager.filename_name))
		{
			writer.WriteLine(enteredname);
		}
	}
}
