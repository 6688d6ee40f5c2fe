using UnityEngine;

/// <summary>
/// Empty behaviour; it adds nothing beyond being attachable as a component.
/// </summary>
public class MenuAnimator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
