using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours a Shadow from the theme; ThemeID must index ThemeColors.
/// </summary>
public class ThemeShadow : MonoBehaviour {

    public Color[] ThemeColors;
    // Use this for initialization
    void Start () {
        GetComponent<Shadow>().effectColor = ThemeColors[Camera.main.GetComponent<ThemeControl>().ThemeID];
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
