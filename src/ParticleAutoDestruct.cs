using UnityEngine;

public class ParticleAutoDestruct : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// IsAlive() also checks child systems, so the object is removed only after every particle
		// has finished.
		if(particleSystem.IsAlive() == false) {
			Destroy(gameObject);
		}
	}
}
