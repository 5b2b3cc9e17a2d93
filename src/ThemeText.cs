using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours a Text from the theme; ThemeID must index ThemeColors.
/// </summary>
public class ThemeText : MonoBehaviour {
    public Color[] ThemeColors;
	// Use this for initialization
	void Start () {
        GetComponent<Text>().color = ThemeColors[Camera.main.GetComponent<ThemeControl>().ThemeID];
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
