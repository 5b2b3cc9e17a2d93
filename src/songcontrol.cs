/*
 * Song picker whose static songid carries the choice into PianoTilesControl, which plays
 * songs[songid] in multiple-songs mode. Picking hides the panel and colours only the chosen button
 * green and the rest red.
 */
using UnityEngine;
using UnityEngine.UI;

public class songcontrol : MonoBehaviour {
    public static int songid;
    public GameObject[] Songbuttons;
    public Color greencolor;
    public Color redcolor;
    public void SongSelect(int id)
    {
        gameObject.SetActive(false);
        songid = id;
        for(int i = 0; i < Songbuttons.Length; i++)
        {
            Songbuttons[i].GetComponent<Image>().color = redcolor ;
        }
        Songbuttons[songid].GetComponent<Image>().color = greencolor;
    }

    // Use this for initialization
    void Start () {
        Songbuttons[songid].GetComponent<Image>().color = greencolor;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
