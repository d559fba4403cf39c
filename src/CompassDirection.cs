/*
 * Four directions numbered from zero in the order North, South, East, West.
 */
using UnityEngine;

[System.Serializable]
public enum CompassDirection
{
	North,
	South,
	East,
	West
}
