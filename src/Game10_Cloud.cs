/*
 * A drag-and-drop matching minigame. Twelve clouds drift left over a two-piece looping background,
 * and the player drags each cloud onto the one of six pipes that carries the same picture. init
 * gives clouds and pipes matching sprites and name strings, then clears STOP_GAME. The touch
 * handlers read a touch position (eventData[0]) and a finger id (eventData[1]), and share
 * POS_PIEZA_ACTUAL and fingerID so that only one cloud, held by one finger, moves at a time. A
 * right drop hides the cloud and fills the progress bar; once it is full, input stops and the win
 * layer opens after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using WordSearch;

public class Game10_Cloud: MonoBehaviour {
    public GameObject WinLayer;

    /// <summary>
    /// Needs at least NUM_NUBOLS entries; init gives cloud i and cloud i+6 the same name, so each
    /// pipe accepts two clouds.
    /// </summary>
    public Transform[] clouds;
    /// <summary>
    /// Indexed in step with tuberies: tuberiesSprite[i] shows the picture that tuberies[i] accepts.
    /// </summary>
    public Transform[] tuberiesSprite;
    public GameObject[] tuberies;

    public Sprite[] imgClouds1;
    public Sprite[] imgClouds2;
    public Sprite[] imgClouds3;
    public Sprite[] imgClouds4;
    public Sprite[] imgClouds5;
    public Sprite[] imgClouds6;
    public Sprite[] imgClouds7;
    public Sprite[] imgClouds8;

    public AudioClip soundTouch;
    public AudioClip soundAcierto;
    public AudioClip soundFallo;
    public AudioClip soundComplete;

    private AudioSource audioSrc;

    public Image progress_bar;

    public Transform background1;
    public Transform background2;

    /// <summary>
    /// One starting y per cloud, used to slide a cloud back after a wrong drop; its size must match
    /// NUM_NUBOLS.
    /// </summary>
    float[] pos_y_init = new float[12];
    /// <summary>
    /// Starts true, so touches are ignored until init has set up the board.
    /// </summary>
    bool STOP_GAME = true;
    int NUM_TUBERIES = 6;
    int NUM_NUBOLS = 12;

    float velocity = 2;

    /// <summary>
    /// Index into clouds of the cloud being dragged, or -1 when none; fingerID is the touch that
    /// picked it up.
    /// </summary>
    private int POS_PIEZA_ACTUAL = -1;
    private int fingerID = -1;

    private void Start()
    {
        audioSrc = GetComponent<AudioSource>();
        init();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
    /// disabled instance.
    /// </summary>
    private void OnEnable()
    {
        TouchScript.OnTouchBegin += OnTouchBegin;
        TouchScript.OnTouchMove += OnTouchMove;
        TouchScript.OnTouchEnd += OnTouchEnd;
    }

    private void OnDisable()
    {
        TouchScript.OnTouchBegin -= OnTouchBegin;
        TouchScript.OnTouchMove -= OnTouchMove;
        TouchScript.OnTouchEnd -= OnTouchEnd;
    }
    /**
     * Inicializa los valores de los nubarrones y posiciones
     **/
    public void init()
    {
        // Taken before anything moves, so the values are the layout positions.
        for (int i = 0; i < NUM_NUBOLS; i++)
        {
            pos_y_init[i] = clouds[i].transform.localPosition.y;
        }
        GameHelper.RandomizeArray(imgClouds1);
        GameHelper.RandomizeArray(imgClouds2);
        GameHelper.RandomizeArray(imgClouds3);
        GameHelper.RandomizeArray(imgClouds4);
        GameHelper.RandomizeArray(imgClouds5);
        GameHelper.RandomizeArray(imgClouds6);
        GameHelper.RandomizeArray(imgClouds7);
        GameHelper.RandomizeArray(imgClouds8);

        // arr also goes through RandomizeArray, so which picture set lands at each index can
        // change on every run.
        Sprite[][] arr = {imgClouds1, imgClouds2, imgClouds3, imgClouds4, imgClouds5, imgClouds6, imgClouds7, imgClouds8};    
        GameHelper.RandomizeArray(arr);


        // Easy mode runs at half speed and uses two sprites from each of three sets. Clouds 6 to
        // 11 repeat clouds 0 to 5, so names "1" to "6" each appear twice.
        if (GameHelper.DIFICULTAD == 1)
        {
            velocity = 1;
            clouds[0].GetComponent<Image>().sprite = arr[0][0];
            clouds[0].gameObject.name = "1";

            clouds[1].GetComponent<Image>().sprite = arr[0][1];
            clouds[1].gameObject.name = "2";

            clouds[2].GetComponent<Image>().sprite = arr[1][0];
            clouds[2].gameObject.name = "3";

            clouds[3].GetComponent<Image>().sprite = arr[1][1];
            clouds[3].gameObject.name = "4";

            clouds[4].GetComponent<Image>().sprite = arr[2][0];
            clouds[4].gameObject.name = "5";

            clouds[5].GetComponent<Image>().sprite = arr[2][1];
            clouds[5].gameObject.name = "6";

            clouds[6].GetComponent<Image>().sprite = arr[0][0];
            clouds[6].gameObject.name = "1";

            clouds[7].GetComponent<Image>().sprite = arr[0][1];
            clouds[7].gameObject.name = "2";

            clouds[8].GetComponent<Image>().sprite = arr[1][0];
            clouds[8].gameObject.name = "3";

            clouds[9].GetComponent<Image>().sprite = arr[1][1];
            clouds[9].gameObject.name = "4";

            clouds[10].GetComponent<Image>().sprite = arr[2][0];
            clouds[10].gameObject.name = "5";

            clouds[11].GetComponent<Image>().sprite = arr[2][1];
            clouds[11].gameObject.name = "6";
        }
        else if (GameHelper.DIFICULTAD == 2)
        {
            // Medium mode takes three sprites from set 0 and three from set 2, so those sets need
            // at least three sprites each.
            clouds[0].GetComponent<Image>().sprite = arr[0][0];
            clouds[0].gameObject.name = "1";

            clouds[1].GetComponent<Image>().sprite = arr[0][1];
            clouds[1].gameObject.name = "2";

            clouds[2].GetComponent<Image>().sprite = arr[0][2];
            clouds[2].gameObject.name = "3";

            clouds[3].GetComponent<Image>().sprite = arr[2][0];
            clouds[3].gameObject.name = "4";

            clouds[4].GetComponent<Image>().sprite = arr[2][1];
            clouds[4].gameObject.name = "5";

            clouds[5].GetComponent<Image>().sprite = arr[2][2];
            clouds[5].gameObject.name = "6";

            clouds[6].GetComponent<Image>().sprite = arr[0][0];
            clouds[6].gameObject.name = "1";

            clouds[7].GetComponent<Image>().sprite = arr[0][1];
            clouds[7].gameObject.name = "2";

            clouds[8].GetComponent<Image>().sprite = arr[0][2];
            clouds[8].gameObject.name = "3";

            clouds[9].GetComponent<Image>().sprite = arr[2][0];
            clouds[9].gameObject.name = "4";

            clouds[10].GetComponent<Image>().sprite = arr[2][1];
            clouds[10].gameObject.name = "5";

            clouds[11].GetComponent<Image>().sprite = arr[2][2];
            clouds[11].gameObject.name = "6";
        }
        else
        {
            // Any set can end up at arr[0], so in this mode each imgClouds array must hold at
            // least six sprites. Example: i = 7 gives sprite arr[0][1] and name "2".
            for (int i = 0; i < NUM_NUBOLS; i++)
            {
                clouds[i].GetComponent<Image>().sprite = arr[0][i%6];
                clouds[i].gameObject.name = (""+(i%6+1));
            }
        }



        // Gives each pipe a different cloud index from 0 to 5 in an order set by RandomizeArray.
        int[] posi = new int[NUM_TUBERIES];
        for (int i = 0; i < posi.Length; i++)
        {
            posi[i] = i;
        }
        GameHelper.RandomizeArray(posi);

        for (int i = 0; i < posi.Length; i++)
        {
            int pos = posi[i];
            // Cloud pos, with pos from 0 to 5, is named pos+1 in every branch, so the pipe's name
            // matches both clouds that show this sprite.
            tuberiesSprite[i].GetComponent<Image>().sprite = clouds[pos].GetComponent<Image>().sprite;
            tuberies[i].gameObject.name = ""+(pos+1);
        }

        STOP_GAME = false;
    }

    /// <summary>
    /// Moves by a fixed amount per physics step, not scaled by time. When one background passes
    /// minus half the screen width, it is placed one screen width to the right of the other, so the
    /// two take turns in front.
    /// </summary>
    void FixedUpdate()
    {
        Vector3 vec = background1.position;
        vec.x = vec.x - (velocity);
        background1.position = vec;

        vec = background2.position;
        vec.x = vec.x - (velocity);
        background2.position = vec;

        if (background1.position.x < -Screen.width/2)
        {
            vec = background2.position;
            vec.x = vec.x + Screen.width;
            background1.position = vec;
        }

        if (background2.position.x < -Screen.width / 2)
        {
            vec = background1.position;
            vec.x = vec.x + Screen.width;
            background2.position = vec;
        }

        for (int i = 0; i < clouds.Length; i++)
        {
            if (clouds[i].gameObject.activeSelf)
            {
                // A cloud whose local x passes -113 jumps to local x 1820 at the same height.
                // Otherwise it moves at twice the background speed. Clouds hidden after a match
                // are skipped.
                if (clouds[i].localPosition.x < -113)
                {
                    clouds[i].localPosition = new Vector3(1820, clouds[i].localPosition.y, 0);
                }
                else {
                    clouds[i].position = new Vector3(clouds[i].position.x - (velocity*2), clouds[i].position.y, 0);
                }
            }
        }
    }

    private void OnTouchBegin(object[] eventData)
    {
        // Ignores new touches while a cloud is held, so a second finger cannot take over.
        if (STOP_GAME || POS_PIEZA_ACTUAL != -1)
            return;
        // Searches from the last cloud back and stops at the first hit, so only one cloud is
        // picked.
        for (int i = clouds.Length-1; i >= 0; i--)
        {
            BoxCollider2D col = clouds[i].GetComponent<BoxCollider2D>();
            if (col.bounds.Contains((Vector2)eventData[0]))
            {
                audioSrc.PlayOneShot(soundTouch, 0.25f);
                POS_PIEZA_ACTUAL = i;
                fingerID = (int) eventData[1];
                clouds[i].transform.SetSiblingIndex(-1);
                return;
            }
        }
    }

    private void OnTouchMove(object[] eventData)
    {
        if (STOP_GAME)
            return;
        // Only the finger that picked the cloud can move it; the cloud's centre follows the touch
        // point.
        if (POS_PIEZA_ACTUAL != -1 && (int)eventData[1] == fingerID)
        {
            clouds[POS_PIEZA_ACTUAL].GetComponent<RectTransform>().position = (Vector2)eventData[0];
        }
    }

    private void OnTouchEnd(object[] eventData)
    {
        if (POS_PIEZA_ACTUAL == -1 || STOP_GAME)
            return;
        // Other fingers lifting do not release the held cloud.
        if ((int)eventData[1] != fingerID)
            return;
        fingerID = -1;
        for (int i = 0; i < NUM_TUBERIES; i++)
        {
            BoxCollider2D col = tuberies[i].GetComponent<BoxCollider2D>();
            if (col.bounds.Contains((Vector2)eventData[0]))
            {
                // Matching compares GameObject names, not sprites, so the names set in init decide
                // right and wrong.
                if (tuberies[i].name.Equals(clouds[POS_PIEZA_ACTUAL].name))
                {
                    audioSrc.PlayOneShot(soundAcierto);
                    clouds[POS_PIEZA_ACTUAL].gameObject.SetActive(false);
                    // Twelve right drops give 12 × 0.084 = 1.008, which reaches 1; eleven give
                    // only 0.924, so every cloud must be placed.
                    progress_bar.fillAmount += 0.084f;

                    if (progress_bar.fillAmount >= 1)
                    {
                        STOP_GAME = true;

                        audioSrc.PlayOneShot(soundComplete);


                        // Started by name with 2 as its argument, so renaming openWinLayer would
                        // break this call.
                        StartCoroutine("openWinLayer", 2f);
                    }
                }
                else {
                    audioSrc.PlayOneShot(soundFallo, 0.5f);

                    // Only y slides back to its starting value; x stays where the cloud was
                    // dropped and scrolling resumes from there.
                    float fromY = clouds[POS_PIEZA_ACTUAL].localPosition.y;
                    float toY = pos_y_init[POS_PIEZA_ACTUAL];
                    Tween.PositionY(clouds[POS_PIEZA_ACTUAL], Tween.TweenStyle.Linear, fromY, toY, 500).SetUseRectTransform(true);
                }
                POS_PIEZA_ACTUAL = -1;
                return;
            }
        }
        // A drop outside every pipe just releases the cloud where it lies.
        POS_PIEZA_ACTUAL = -1;
    }

    /// <summary>
    /// Waits the given seconds and then turns input back on.
    /// </summary>
    IEnumerator resumeGame(float time)
    {
        yield return new WaitForSeconds(time);

        STOP_GAME = false;
    }

    /// <summary>
    /// Waits the given seconds and then shows WinLayer; STOP_GAME already blocks input by then.
    /// </summary>
    IEnumerator openWinLayer(float time)
    {
        yield return new WaitForSeconds(time);

        WinLayer.SetActive(true);
    }
}
