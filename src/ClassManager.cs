using UnityEngine;

/// <summary>
/// Names of the files kept in the documents folder (see Inventory.GetDocumentsPath).
/// </summary>
public class ClassManager {

	public static string filename_name = "name.txt";
	public static string filename_skin = "skin.txt";
}
