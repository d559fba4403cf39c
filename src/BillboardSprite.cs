using UnityEngine;

/// <summary>
/// Holds a material only. Start and Update do nothing.
/// </summary>
public class BillboardSprite : MonoBehaviour {

	public Material material;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
