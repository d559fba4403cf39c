using UnityEngine;

public class KeepOnTopOfTerrain : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		// Casts up to 50 units down its own axis and rests lossyScale.y above the hit. If nothing
		// is hit, it does not move.
		if(Physics.Raycast(transform.position, -transform.up, out hit, 50)) {
			transform.position = new Vector3(hit.point.x, hit.point.y + transform.lossyScale.y, hit.point.z);
		}
	}
}
