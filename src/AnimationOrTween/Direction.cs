/*
 * Three values with explicit numbers: Reverse is -1, Toggle 0 and Forward 1.
 */
using UnityEngine;

namespace AnimationOrTween
{
[System.Serializable]
public enum Direction
{
	Reverse = -1,
	Toggle = 0,
	Forward = 1,
}
}
