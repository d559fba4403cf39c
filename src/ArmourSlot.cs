/*
 * Two slots numbered implicitly, with Chest as 0 and Head as 1.
 */
using UnityEngine;

[System.Serializable]
public enum ArmourSlot
{
	Chest,
	Head
}
