/*
 * Two values, with DoNothing as 0 and EnableThenPlay as 1.
 */
using UnityEngine;

namespace AnimationOrTween
{
[System.Serializable]
public enum EnableCondition
{
	DoNothing = 0,
	EnableThenPlay = 1,
}
}
