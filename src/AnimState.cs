/*
 * Six states numbered from zero, running from Idle as 0 to Dead as 5.
 */
using UnityEngine;

[System.Serializable]
public enum AnimState
{
	Idle,
	Walking,
	Rolling,
	Attacking,
	Hit,
	Dead,
}
