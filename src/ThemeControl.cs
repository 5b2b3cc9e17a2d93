using UnityEngine;

/// <summary>
/// Holds the theme index the Theme components read from the main camera.
/// </summary>
public class ThemeControl : MonoBehaviour {

    public int ThemeID;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
