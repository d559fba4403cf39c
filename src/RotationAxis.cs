/*
 * Three axes numbered from zero: X is 0, Y is 1 and Z is 2.
 */
using UnityEngine;

[System.Serializable]
public enum RotationAxis
{
	X,
	Y,
	Z
}
