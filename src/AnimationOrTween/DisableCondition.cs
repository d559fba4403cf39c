/*
 * Three values whose numbers match Direction's signs: -1, 0 and 1.
 */
using UnityEngine;

namespace AnimationOrTween
{
[System.Serializable]
public enum DisableCondition
{
	DisableAfterReverse = -1,
	DoNotDisable = 0,
	DisableAfterForward = 1,
}
}
