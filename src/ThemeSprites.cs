using UnityEngine;

/// <summary>
/// Colours a sprite from the theme; ThemeID must index ThemeColors.
/// </summary>
public class ThemeSprites : MonoBehaviour
{

    public Color[] ThemeColors;
    // Use this for initialization
    void Start()
    {
        GetComponent<SpriteRenderer>().color = ThemeColors[Camera.main.GetComponent<ThemeControl>().ThemeID];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
