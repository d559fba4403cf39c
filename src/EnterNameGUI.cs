/*
 * Reads the saved player name from the name file in the documents folder and puts it into the
 * UIInput of the scene object named Input, cut to at most twelve characters.
 */
using UnityEngine;
using System.IO;

public class EnterNameGUI : MonoBehaviour
{
	public string enteredName;
	private int buttonSize = 64;
	private void Start()
	{
		LoadName();
		
		GameObject.Find("Input").GetComponent<UIInput>().text = enteredName;
	}
	
	private void OnGUI()
	{
	}
	
	private void LoadName()
	{
		// OpenOrCreate makes an empty file when none exists, so a first run reads nothing and
		// enteredName keeps its current value.
		using (FileStream file = new FileStream(Inventory.GetDocumentsPath() + "/" + ClassManager.filename_name, FileMode.OpenOrCreate))
		using (StreamReader reader = new StreamReader(file))
		{
			string line;
			// Reading stops at end of file or at the first empty line; each line overwrites the
			// last, so the final non-empty line wins.
			while (string.IsNullOrEmpty((line = reader.ReadLine())) == false)
			{
				if (line.Length > 12)
				{
					enteredName = line.Substring(0, 12);
				}
				else
				{
					enteredName = line;
				}
			}
		}
	}
}
