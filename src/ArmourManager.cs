using UnityEngine;

/// <summary>
/// Player component that StatManager looks up; armour adds nothing yet.
/// </summary>
public class ArmourManager : MonoBehaviour {
}
