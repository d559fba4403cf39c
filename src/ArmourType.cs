/*
 * Four values numbered from zero, running from Cloth to Plate.
 */
using UnityEngine;

[System.Serializable]
public enum ArmourType
{
	Cloth,
	Leather,
	Chain,
	Plate
}
