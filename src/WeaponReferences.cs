using UnityEngine;

/// <summary>
/// Swaps the assigned mount points for spawned prefab instances, so after Awake the fields point at
/// the instances, not the mounts.
/// </summary>
public class WeaponReferences : MonoBehaviour {
    // A container for weapon references
	public GameObject WeaponsObject;
    public GameObject ShieldObject;

	// Use this for initialization
	void Awake() {
        // Instantiate Weapons prefab.
        GameObject weaponsPrefab = (GameObject)Resources.Load("Skins/Weapons/Weapons");
        // Both mount fields must be assigned before Awake runs, or this throws.
        GameObject Weapons = (GameObject)Instantiate(weaponsPrefab, WeaponsObject.transform.position, Quaternion.identity);
        Weapons.transform.parent = WeaponsObject.transform;
        Weapons.transform.localPosition = new Vector3(0, 0, 0);
        WeaponsObject = Weapons;

        // Instantiate Shields prefab.
        GameObject shieldsPrefab = (GameObject)Resources.Load("Skins/Shields/Shields");
        GameObject Shields = (GameObject)Instantiate(shieldsPrefab, ShieldObject.transform.position, Quaternion.identity);
        Shields.transform.parent = ShieldObject.transform;
        Shields.transform.localPosition = new Vector3(0, 0, 0);
        ShieldObject = Shields;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
