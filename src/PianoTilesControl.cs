/*
 * Runs one round of the game. The first tap starts the music, the scrolling and a speed-up every 3
 * s, and tiles spawn ahead of the camera. A death flagged by a tile through the static isDead
 * leads to a revive offer through a rewarded ad or to the end screen. The static score, isDead and
 * counter are shared with the tiles, and counter also persists across scene reloads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class PianoTilesControl : MonoBehaviour
{

    public static bool isDead;
    public Text EndScore;
    public Text bestscore;
    public GameObject deathcanvas;
    public GameObject revivecanvas;
    /// <summary>
    /// Camera height that triggers the next spawn, and that tile's canvas y; each spawn advances
    /// them by 2.5 and 356.79.
    /// </summary>
    float positiony = 2f;
    float posyui = -534f;
    public Text scoretext;
    int r;
    int lastcolumn;
    public GameObject Canvasm;
    public GameObject tile;
    public GameObject ChooseASongCanvas;
    public float[] positions;
    public static int score;
    bool onetime;
    bool started;
    public GameObject music;
    public GameObject starttext;
    public AudioClip deathsound;
    public static int counter = 1;
    public bool HardMode;
    public bool NormalMode;
    float speed = 7;
    public bool MultipleSongsMode;
    /// <summary>
    /// canrevive holds the scroll until the tap after a revive; didrevive allows one revive per
    /// round.
    /// </summary>
    bool canrevive;
    bool didrevive;
    public GameObject taptocontinue;
    public AudioClip[] songs;

    // Use this for initialization
    void Start()
    {
        ChooseASongCanvas.SetActive(false);
        if (MultipleSongsMode)
        {
            music.GetComponent<AudioSource>().clip = songs[songcontrol.songid];
        }
        revivecanvas.SetActive(false);
        if (HardMode)
        {
            speed = 11f;
        }
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        counter++;
        AudioListener.volume = 1f;
        deathcanvas.SetActive(false);
        isDead = false;
        score = 0;
        // Start three rows up: -534 + 3 × 356.79 = 536.37.
        for(int i = 0; i < 3; i++)
        {
            posyui += 356.79f;
        }
    }
    public void restart()
    {
        // counter starts at 1 and Start adds 1, so the first restart shows an ad if one is ready.
        // Resetting it to 0 means the next Start gives 1, so ads come every second restart.
        if (counter >= 2)
        {
            if (AdsManager.Instance.IsVideoAdReady())
            {
                AdsManager.Instance.ShowVideoAd();
                counter = 0;
            }
        }
            SceneManager.LoadScene("Main");
    }
    public void moresongs()
    {
        if (MultipleSongsMode)
        {
            ChooseASongCanvas.SetActive(true);
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=RenbeVex");
        }
    }
    void speedup()
    {
        speed += 0.15f;
        // Speed grows by 0.15 every 3 s, up to 12 in normal mode or 16 in hard mode; from 7,
        // normal mode reaches 12 after 34 steps.
        if((speed >= 12f)&&(NormalMode))
        {
            speed = 12f;
        }
        if((speed >= 16f)&&(HardMode))
        {
            speed = 16f;
        }
    }
    void setactivecanvas()
    {
        deathcanvas.SetActive(true);
        bestscore.text = "" + PlayerPrefs.GetInt("bestscore");
        EndScore.text = "" + score;
        scoretext.gameObject.SetActive(false);
    }
    void setactiverevivecanvas()
    {
        revivecanvas.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !started)
        {
            started = true;
            InvokeRepeating("speedup", 0f, 3f);
            music.GetComponent<AudioSource>().Play();
            starttext.GetComponent<Animator>().SetTrigger("small");
        }
        // The best score is saved as soon as it is beaten, so the end screen reads the stored
        // value.
        if (score > PlayerPrefs.GetInt("bestscore"))
        {
            PlayerPrefs.SetInt("bestscore", score);
        }
        scoretext.text = "" + score;
        if ((!isDead)&&(started)&&(!canrevive))
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + speed * Time.deltaTime, Camera.main.transform.position.z);
        }
        // onetime makes the death sound and screen run once per death; a revive clears it.
        if ((isDead)&&(!onetime))
        {
            onetime = true;
            GetComponent<AudioSource>().PlayOneShot(deathsound);
            // A revive is offered once per round and only if a rewarded ad is ready; either screen
            // appears after 1.5 s.
            if ((!didrevive)&&(AdsManager.Instance.IsRewardedVideoAdReady()))
            {
                Invoke("setactiverevivecanvas", 1.5f);
            }
            else
            {
                Invoke("setactivecanvas", 1.5f);
            }
        }
        if (Camera.main.transform.position.y > positiony)
        {
            // Re-roll a column from 0 to 3 until it differs from the last tile's; the int overload
            // of Random.Range excludes 4.
            lastcolumn = r;
            while (r == lastcolumn)
            {
                r = Random.Range(0, 4);
            }
            positiony += 2.5f;
            GameObject go;
            go = Instantiate(tile, new Vector3(positions[r], posyui, transform.position.z), transform.rotation);
            go.transform.SetParent(Canvasm.transform, false);
            posyui += 356.79f;
        }
        // The first tap after a revive resumes the music and clears canrevive, which restarts the
        // scroll.
        if ((Input.GetMouseButtonDown(0))&&(didrevive)&&(canrevive))
        {
            canrevive = false;
            taptocontinue.SetActive(false);
            GameObject music = GameObject.Find("Music");
            music.GetComponent<AudioSource>().UnPause();
        }
    }

    public void Close()
    {
        revivecanvas.SetActive(false);
        deathcanvas.SetActive(true);
        bestscore.text = "" + PlayerPrefs.GetInt("bestscore");
        EndScore.text = "" + score;
        scoretext.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stuff for the video ads
    /// </summary>

    public void Revive()
    {
        // Stops a second tap from requesting another ad while this one plays.
        revivecanvas.GetComponent<CanvasGroup>().interactable = false;
        ShowRewardedVideo();
    }
    void ShowRewardedVideo()
    {
        var options = new ShowOptions() { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);


    }
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Revival: clearing isDead and onetime lets a later death be handled again, didrevive
            // blocks another revive, and counter 0 delays the next restart ad.
            case ShowResult.Finished:
                revivecanvas.SetActive(false);
                taptocontinue.SetActive(true);
                isDead = false;
                onetime = false;
                didrevive = true;
                canrevive = true;
                counter = 0;
                break;

            case ShowResult.Skipped:
                Close();

                break;

            case ShowResult.Failed:
                Close();
                break;
        }
    }
}
