/*
 * Handles one falling tile. A tap scores once, and a tile left untapped too far below the camera
 * ends the game. It shares the static score and isDead with PianoTilesControl and destroys itself
 * once well off-screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoUpTile : MonoBehaviour
{

    bool ispressed;
    public GameObject diepoint;
    bool onetime;
    public void isPressed()
    {
        // The flag makes repeated taps on the same tile score only once.
        if (!ispressed)
        {
            PianoTilesControl.score += 1;
            ispressed = true;
        }
    }

    // Use this for initialization
    void Start()
    {



    }
    void End()
    {
        GetComponent<Animator>().SetTrigger("Disabled");
    }
    // Update is called once per frame
    void Update()
    {
        if (PianoTilesControl.isDead)
        {
            GetComponent<Image>().raycastTarget = false;
        }
        else
        {

            GetComponent<Image>().raycastTarget = true;
        }
        if (ispressed)
        {
            GetComponent<Button>().interactable = false;
        }
        else if (!ispressed)
        {
            // Missed tile: at 5 units below the camera it sets isDead, pauses the Music object and
            // starts the end animations; onetime stops this from repeating each frame.
            if (diepoint.transform.position.y < Camera.main.transform.position.y - 5f && !onetime)
            {
                Invoke("End", 1.5f);
                PianoTilesControl.isDead = true;
                onetime = true;
                GameObject music = GameObject.Find("Music");
                music.GetComponent<AudioSource>().Pause();
                GetComponent<Animator>().SetTrigger("EndGame");
            }
        }
        // At 7 units below, past the 5-unit miss check, the tile removes itself.
        if (diepoint.transform.position.y < Camera.main.transform.position.y - 7f)
        {
            Destroy(gameObject);
        }
    }
}
