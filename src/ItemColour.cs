/*
 * Four values, with Default as 0 and Green, Blue and Purple as 1 to 3.
 */
using UnityEngine;

[System.Serializable]
public enum ItemColour
{
	Default,
	Green,
	Blue,
	Purple
}
