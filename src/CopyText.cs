using UnityEngine;

public class CopyText : MonoBehaviour {
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Copies the parent's text every frame, which suits an outline or shadow text behind the
        // parent.
        transform.GetComponent<TextMesh>().text = transform.parent.gameObject.GetComponent<TextMesh>().text;
	}
}
