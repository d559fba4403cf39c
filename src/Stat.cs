/*
 * Five stats numbered from zero, Str to Int; InspectItem prints their names.
 */
using UnityEngine;

[System.Serializable]
public enum Stat
{
	Str,
	Dex,
	Con,
	Wis,
	Int,
}
