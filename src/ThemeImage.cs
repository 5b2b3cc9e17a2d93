using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours an Image from the theme; ThemeID must index ThemeColors.
/// </summary>
public class ThemeImage : MonoBehaviour {

    public Color[] ThemeColors;
    // Use this for initialization
    void Start () {
        GetComponent<Image>().color = ThemeColors[Camera.main.GetComponent<ThemeControl>().ThemeID];
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
