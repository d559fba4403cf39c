/*
 * Magic is fixed at -1, so Round_Wooden starts at 0 and Tower_Metal is 5.
 */
using UnityEngine;

[System.Serializable]
public enum ShieldType
{
	Magic = -1,
	Round_Wooden,
	Round_Metal,
	Kite_Wooden,
	Kite_Metal,
	Tower_Wooden,
	Tower_Metal
}
