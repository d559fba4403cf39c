/*
 * Magic is -1 and the others run explicitly from Sword as 0 to Scimitar as 6; InspectItem prints
 * the name.
 */
using UnityEngine;

[System.Serializable]
public enum WeaponType
{
	Magic = -1,
	Sword = 0,
	Axe = 1,
	Mace = 2,
	Hammer = 3,
	Club = 4,
	Staff = 5,
	Scimitar = 6
}
