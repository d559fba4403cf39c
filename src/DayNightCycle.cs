using UnityEngine;


/// <summary>
/// slider is the time of day from 0 to 1, and Hour = slider × 24, so 0.375 is hour 9. At 0.5
/// sunrise blending ends and sunset blending begins.
/// </summary>
public class DayNightCycle : MonoBehaviour {
	public float	slider;
	public float	Modifier = 10;
	public bool		ResetTime;
	public float	StartHour = 9f;
	public int		Hour;
	public Light	sun;
	public Color	FogNight;
	public Color	FogDay;
	public float	FogDensityNight = 0.005f;
	public float	FogDensityDay	= 0.005f;
	public Color	SunNight;
	public Color	SunDay;
	public Color	SunClouded;
	public Material SkyBoxMaterial;
	public Color	NightTint;
	public Color	EarlyMorningTint;
	public Color	MorningTint;
	public Color	MiddayTint;
	public float	Sunbrightness;



	private float startModifier;

	void Awake() {
		if (ResetTime) {
			// Runs in Awake so the start hour is in place before the first time update.
			SetHour (StartHour);
		}
	}

	// Use this for initialization
	void Start () {
		startModifier = Modifier;
	}

	void FixedUpdate() {

		if (NetworkManager.DedicatedServer) {
			// On a dedicated server time also advances here, as well as in OnGUI.
			UpdateTime();
		}

		if (Input.GetKey(KeyCode.N)) {

			// Holding N divides Modifier by 100, so the day runs 100 times faster.
			Modifier = startModifier / 100;

		} else {

			Modifier = startModifier;


		}

	}

	void OnGUI () {

		// OnGUI is called for each event, so time advances only on the one repaint a frame.
		if (Event.current.type == EventType.Repaint) UpdateTime();


	}

	void UpdateTime() {
		// The day wraps only after slider passes 1, so it can exceed 1 by one step first.
		if (slider > 1) {
			slider=0;
		}
		
		Hour = (int) (slider * 24);
		
		sun.transform.localEulerAngles = new Vector3(slider*360-90,sun.transform.localEulerAngles.y,sun.transform.localEulerAngles.z);
		// Each call adds deltaTime / Modifier. With Modifier 10, a full day takes 10 seconds of
		// summed deltaTime.
		slider = slider + (Time.deltaTime / Modifier);

		// Night fog covers hours 20 through 9.
		if (Hour > 19 || Hour < 10) {
			RenderSettings.fogDensity = FogDensityNight;
		} else {
			RenderSettings.fogDensity = FogDensityDay;
		}

		//STAGE ONE - IT'S SUNRISE TIME!
		if (slider <= 0.5) {
			
			//Set the intensity of the sun (Having some problems with it automatically going darker after a while)
			sun.intensity = Sunbrightness + slider;

			//Blend the skybox's night and day settings...
			RenderSettings.skybox.SetFloat ("_Blend", slider*2);
			
			//Lerp the fog's colour between night and day
			RenderSettings.fogColor = Color.Lerp (FogNight, FogDay, slider);
			
			//Change the colour of the light from the sun...
			sun.color = Color.Lerp (SunNight, SunDay, slider*2);


			//Change the tint of the sky box via lerp between the 4 sections of sunrisyness
			if ( slider < 0.16666 ) {
				// Sunrise tints run in sixths: slider 0.25 gives 1.5, halfway from
				// EarlyMorningTint to MorningTint. Exactly 0.16666 or 0.33333 matches no branch
				// and leaves the tint unchanged.
				SkyBoxMaterial.SetColor ("_Tint", Color.Lerp (NightTint, EarlyMorningTint, slider * 6) );
			} else if ( 0.16666 < slider && slider < 0.33333 ) {
				SkyBoxMaterial.SetColor ("_Tint", Color.Lerp (EarlyMorningTint, MorningTint, (slider * 6) - 1) );
			} else if ( 0.33333 < slider && slider < ( 3f / 6f ) ) {
				SkyBoxMaterial.SetColor ("_Tint", Color.Lerp (MorningTint, MiddayTint, (slider * 6) - 2) );
			}

		}
		
		
		
		//STAGE TWO - IT'S SUNSET TIME!
		if( slider > 0.5) {
			
			//Set the intensity of the sun (Having some problems with it automatically going darker after a while)
			sun.intensity = Sunbrightness + 1 - slider;

			//Blend the skybox's night and day settings...
			RenderSettings.skybox.SetFloat ("_Blend", 1 -( ( slider - 0.5f ) * 2) );
			
			//Lerp the fog's colour between night and day
			RenderSettings.fogColor = Color.Lerp (FogDay, FogNight, slider);
			
			//Change the colour of the light from the sun...
			sun.color = Color.Lerp (SunDay, SunNight, (slider*2)-1 );


			//Change the tint of the sky box via lerp between the 4 sections of sunrisyness
			if ( slider < 0.66666 ) {
				// Sunset runs the same tints in reverse over the last three sixths.
				SkyBoxMaterial.SetColor ("_Tint", Color.Lerp (  MiddayTint, MorningTint, (slider * 6) - 3 ) );
			} else if ( 0.66666 < slider && slider < 0.83333 ) {
				SkyBoxMaterial.SetColor ("_Tint", Color.Lerp (MorningTint, EarlyMorningTint, (slider * 6) -4) );
			} else if ( 0.83333 < slider && slider < ( 6f / 6f ) ) {
				SkyBoxMaterial.SetColor ("_Tint", Color.Lerp (EarlyMorningTint, NightTint, (slider * 6) - 5) );
			}

		}

	}

	public void SetHour(float hour) {
		// A value of hour 24 gives 1, and hour 9 gives 0.375.
		slider = hour / 24;
	}
}
