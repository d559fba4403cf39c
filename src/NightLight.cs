/*
 * Turns this object's Light on during the night hours of the shared day-night cycle.
 */
using UnityEngine;

public class NightLight : MonoBehaviour {

	DayNightCycle dayNightCycle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps looking up the cycle on TimeOfDayPrefab until one is found, and skips the light
		// update that frame.
		if(dayNightCycle == null) {
			if(GameObject.Find("TimeOfDayPrefab").GetComponent<DayNightCycle>()) {
				dayNightCycle = GameObject.Find("TimeOfDayPrefab").GetComponent<DayNightCycle>();
			}
			return;
		}

		// Lit for hours 0–6 and 17–23.
		if (dayNightCycle.Hour < 7 || dayNightCycle.Hour > 16) {
			GetComponent<Light>().enabled = true;
		} else {
			GetComponent<Light>().enabled = false;
		}

	}
}
