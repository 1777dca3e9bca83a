/*
 * Runs one round of an animal quiz. Ten animals are picked at random and drawn on the board, then
 * each is asked for once, in shuffled order, by showing its name in the current language and
 * playing its call or spoken name. Start shuffles the two index arrays and fills the board, and
 * nextElement sets up each question. onClickElement checks a tap, sends the right piece away or
 * shakes the wrong one, and schedules the next question or the win layer. STOP_GAME is shared by
 * every input handler and blocks taps and replays while a question is changing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.Tween;

public class Game8_Animals : MonoBehaviour
{

    /// <summary>
    /// Number of board slots played per round. array_random12 and the win check in onClickElement
    /// both depend on it, and touch_list needs at least this many children.
    /// </summary>
    private static int _GAME_ELEMENTS = 10; //numero de elementos

    /// <summary>
    /// Holds animal indices 0..50, shuffled in Start. Its first _GAME_ELEMENTS entries are the
    /// animals placed on the board, so array_random[slot] maps a board slot to a column of
    /// _animals_names, _animals_with_sound and the sound arrays.
    /// </summary>
    private int[] array_random = new int[51]; //numero de elementos en total
    /// <summary>
    /// Holds slot numbers 0..9 in shuffled order and is read in sequence by nextElement through
    /// _COUNT, so each slot is asked exactly once per round.
    /// </summary>
    private int[] array_random12 = new int[_GAME_ELEMENTS];    //cada juego, una parte de los de arriba

    /// <summary>
    /// This is a board slot, not an animal index; the animal is array_random[_CURRENT_ELEMENT].
    /// </summary>
    private int _CURRENT_ELEMENT;   //elemento a acertar
    /// <summary>
    /// Incremented at the end of nextElement, so after the k-th question is shown it equals k. When
    /// it reaches _GAME_ELEMENTS, the last question is on screen and a correct tap ends the round.
    /// </summary>
    private int _COUNT;        //veces que se ha acertado en la ronda

    /// <summary>
    /// Rows are languages, selected with GameHelper.IDIOMA - 1 (1 English, 2 Spanish, 3
    /// Portuguese), and columns are animal indices. Every row must keep the same order and length
    /// as _animals_texture and the sound arrays.
    /// </summary>
    private string[,] _animals_names = { { "zebra", "turtle", "gorilla", "hedgehog", "monkey", "lemur", "elephant", "duck", "panda bear", "horse", "cat", "lion", "fish", "seagull", "tiger", "rabbit", "butterfly", "pig", "peacock", "bee", "owl", "vulture", "canary", "mosquito", "rhino", "snake", "whale", "donkey", "goat", "coyote", "seal", "rooster", "leopard", "wolf", "bat", "bear", "sheep", "dog", "puma", "frog", "toad", "cow", "bull", "squirrel", "giraffe", "dolphin","camel","crocodile","penguin","crab","octopus" },
                                         { "cebra", "tortuga", "gorila", "erizo", "mono", "lémur", "elefante","pato", "oso panda", "caballo","gato","león","pez","gaviota","tigre","conejo","mariposa","cerdo","pavo real","abeja","búho","buitre","canario","mosquito","rinoceronte","serpiente","ballena","burro","cabra","coyote","foca","gallo","leopardo","lobo","murciélago", "oso","oveja","perro","puma","rana","sapo","vaca","toro","ardilla","jirafa","delfín","camello","cocodrilo","pingüino","cangrejo","pulpo"},
                                         { "zebra", "tartaruga", "gorila", "ouriço", "macaco", "lémure", "elefante", "pato", "urso panda", "cavalo", "gato", "leão", "peixe", "gaivota", "tigre", "coelho", "borboleta", "porco", "pavão", "abelha", "coruja", "urubu", "canário", "mosquito", "rinoceronte", "serpente", "baleia", "burro", "cabra", "coiote", "selo", "galo", "leopardo", "lobo", "morcego", "urso", "ovelha", "cão", "puma", "rã", "sapo", "vaca", "touro", "esquilo", "girafa", "golfinho","camelo","crocodilo","pinguim","caranguejo","polvo"} };

    /// <summary>
    /// One flag per animal index. False means no call is available, so the question hides the sound
    /// button and plays the spoken name instead.
    /// </summary>
    private bool[] _animals_with_sound = {
        true,//zebra
        true,//turtle
        true,//gorilla
        false,//hedgehog
        true,//monkey
        false,//lemur
        true,//elephant
        true,//duck
        true,//panda bear
        true,//horse
        true,//cat
        true,//lion
        false,//fish
        true,//seagull
        true,//tiger
        true,//rabbit
        false,//butterfly
        true,//pig
        true,//peacock
        true,//bee
        true,//owl
        true,//vulture
        true,//canary
        true,//mosquito
        true,//rhino
        true,//snake
        true,//whale
        true,//donkey
        true,//goat
        true,//coyote
        true,//seal
        true,//rooster
        true,//leopard
        true,//wolf
        true,//bat
        true,//bear
        true,//sheep
        true,//dog
        true,//puma
        true,//frog
        true,//toad
        true,//cow
        true,//bull
        true,//squirrel
        false,//giraffe
        true,//dolphin
        true,//camel
        true,//crocodile
        true,//penguin
        false,//crab
        false//octopus
    };


    public Texture[] _animals_texture;

    public AudioClip[] _animals_sound_en;
    public AudioClip[] _animals_sound_es;
    public AudioClip[] _animals_sound_pt;

    /// <summary>
    /// Animal calls indexed by animal index; only entries whose _animals_with_sound flag is true
    /// are played.
    /// </summary>
    public AudioClip[] _animals_sound;//array de sonidos de los animales

    private bool STOP_GAME;

    public GameObject WinLayer;//layer de "game completed"

    public GameObject touch_list;//lista de touch a comparar con el elemento a comparar

    public Text element_text;//elemento a comparar en forma de texto

    public GameObject element_sound;

    public AudioClip soundAcierto;
    public AudioClip soundFallo;
    public AudioClip soundComplete;
    private AudioSource audioSrc;

    public GameObject board;

    void Start()
    {
        //inicializar variables
        audioSrc = GetComponent<AudioSource>();


        // The board is stretched horizontally by the ratio of screen aspect to 4:3, capped at 1.2.
        // A 16:9 screen gives 1.778 / 1.33 ≈ 1.34, which is cut to 1.2, while a 4:3 screen gives
        // about 1.0.
        float targetaspect = 1.33f;
        float windowaspect = Camera.main.aspect;
        float scaleheight = windowaspect / targetaspect;
        if (scaleheight > 1.2f)
            scaleheight = 1.2f;

        board.GetComponent<Transform>().localScale = new Vector3(scaleheight, 1.0f, 1.0f);


        // Both arrays start as identity indices before shuffling, which yields a random subset
        // (the first ten of array_random) and a random asking order.
        for (int i = 0; i < array_random.Length; i++)
        {
            array_random[i] = i;
        }
        for (int i = 0; i < array_random12.Length; i++)
        {
            array_random12[i] = i;
        }

        GameHelper.RandomizeArray(array_random);
        GameHelper.RandomizeArray(array_random12);


        for (int i = 0; i < _GAME_ELEMENTS; i++)
        {
            // Child i of touch_list shows the animal for slot i; onClickElement later finds the
            // same slot by the child name i + 1.
            touch_list.transform.GetChild(i).Find("animal").GetComponent<RawImage>().texture = _animals_texture[array_random[i]];
        }

        // The coroutine is started by name so it can take the float delay; 0 shows the first
        // question at once.
        StartCoroutine("nextElement", 0f);

    }


    private IEnumerator nextElement(float time)
    {
        yield return new WaitForSeconds(time);
        // STOP_GAME must be cleared before the play calls below. onClickPlaySound and
        // onClickPlayName return immediately while it is true, so otherwise the question would
        // start silent.
        STOP_GAME = false;//inicializar cuidado!!!!
        _CURRENT_ELEMENT = array_random12[_COUNT];//cambiar principal
        // IDIOMA must be 1..3 here, since it selects the row directly.
        element_text.text = _animals_names[GameHelper.IDIOMA - 1, array_random[_CURRENT_ELEMENT]].ToUpper();//reemplazar

        if (_animals_with_sound[array_random[_CURRENT_ELEMENT]])
        {
            element_sound.SetActive(true);
            onClickPlaySound();
        }
        else
        {
            element_sound.SetActive(false);
            onClickPlayName();
        }

        _COUNT++;//contador de elementos cambiados
    }


    /// <summary>
    /// numElement is the slot index of the tapped piece and is compared with the slot asked, not
    /// with an animal index.
    /// </summary>
    public void onClickElement(int numElement)
    {
        if (STOP_GAME)
        {
            return;
        }
        else
        {
            print("numElement" + numElement);
            if (_CURRENT_ELEMENT == numElement)
            {
                // Blocks taps and replays until nextElement runs after its 2-second delay, or
                // permanently once the round is won.
                STOP_GAME = true;

                element_text.text = string.Empty;

                // Children are found by name: slot 0 is the child "1" and slot 9 the child "10".
                touch_list.transform.Find("" + (numElement + 1)).gameObject.transform.SetSiblingIndex(-1);//cambiar capa de prioridad
                // Grows the piece to three times its size while sliding it to the board centre
                // over half a second. ScaleOverTime then chains a 0.1-second shrink to zero that
                // deactivates it.
                StartCoroutine(ScaleOverTime(0.5f, touch_list.transform.Find("" + (numElement + 1)).gameObject, new Vector3(3f, 3f, 3f), true));


                // _COUNT already counts this question, so equality means all ten slots are
                // answered. Checking here, before calling nextElement, keeps _COUNT from indexing
                // past array_random12.
                if (_COUNT == _GAME_ELEMENTS)
                {
                    print("YOU WIN");
                    audioSrc.PlayOneShot(soundComplete);
                    StartCoroutine("openWinLayer", 2.5f);
                }
                else
                {
                    audioSrc.PlayOneShot(soundAcierto);
                    StartCoroutine("nextElement", 2f);
                }

            }
            else
            {
                audioSrc.PlayOneShot(soundFallo);
                // Starts the shake with a -7 degree turn. STOP_GAME stays false, so the player can
                // try again at once.
                animationError(touch_list.transform.Find("" + (numElement + 1)).gameObject, true, -7, 0);

            }
        }
    }

    public void onClickPlayName()
    {
        if (STOP_GAME)
        {
            return;
        }
        // The language is chosen from IDIOMA: 1 English, 2 Spanish, any other value Portuguese.
        int num = array_random[_CURRENT_ELEMENT];

        // Stops what this source is playing, so a repeated tap restarts the name instead of
        // overlapping it.
        audioSrc.Stop();

        if (GameHelper.IDIOMA == 1)
        {
            audioSrc.PlayOneShot(_animals_sound_en[num]);
        }
        else if (GameHelper.IDIOMA == 2)
        {
            audioSrc.PlayOneShot(_animals_sound_es[num]);
        }
        else
        {
            audioSrc.PlayOneShot(_animals_sound_pt[num]);
        }



    }

    public void onClickPlaySound()
    {
        if (STOP_GAME)
        {
            return;
        }
        int num = array_random[_CURRENT_ELEMENT];
        // Animals without a call fall back to the spoken name, so the sound button still produces
        // something.
        if (_animals_with_sound[num])
        {
            audioSrc.Stop();
            audioSrc.PlayOneShot(_animals_sound[num]);
        }
        else
        {
            onClickPlayName();
        }
    }


    /// <summary>
    /// Lerps scale and local position together from their starting values. When active is true, it
    /// then runs a 0.1-second pass to zero scale with active false, and that pass ends by hiding
    /// the object.
    /// </summary>
    private IEnumerator ScaleOverTime(float time, GameObject obj, Vector3 destinationScale, bool active)
    {

        Vector3 originalScale = obj.transform.localScale;
        Vector3 originalPosition = obj.transform.localPosition;
        Vector3 finalPosition = new Vector3(0, 0, 0);
        float currentTime = 0.0f;

        do
        {
            obj.transform.localScale = Vector3.Lerp(originalScale, destinationScale, currentTime / time);

            obj.transform.localPosition = Vector3.Lerp(originalPosition, finalPosition, currentTime / time);

            currentTime += Time.deltaTime;
            yield return null;
        } while (currentTime <= time);

        if (!active)
        {
            obj.SetActive(false);
        }
        else
        {
            StartCoroutine(ScaleOverTime(0.1f, obj, new Vector3(0f, 0f, 0f), false));
        }
    }


    //FUNCTIONS TO ANIMATE QUESTION MARK ON INCORRECT PIECE
    private void animationError(GameObject gobj, bool firstTime, int angle, int count)
    {
        float currentRotation;


        // Each step tweens from the current z angle to that angle plus angle. The first call turns
        // -7 degrees in 0.1 s, then steps alternate +14 and -14 for 0.2 s each. The completion
        // callback counts steps and, after the fifth (0.9 s in total), resets the piece to no
        // rotation.
        currentRotation = gobj.transform.rotation.eulerAngles.z;
        float targetRotation = currentRotation + angle;

        float timetEase = 0.2f;
        if (firstTime)
        {
            timetEase = timetEase / 2;
        }


        // The tween key includes the object's name, so pieces shaking at the same time get
        // separate keys.
        gobj.gameObject.Tween("RotateError" + gobj.name, currentRotation, targetRotation, timetEase, TweenScaleFunctions.Linear, (t) =>
        {
            // progress
            gobj.transform.rotation = Quaternion.identity;
            // Rotation is rebuilt from identity each frame, so the tweened value acts as an
            // absolute angle rather than being added on.
            gobj.transform.Rotate(Camera.main.transform.forward, t.CurrentValue);

        }, (t) =>
        {

            count++;

            if (count < 5)
            {
                if (angle > 0)
                {
                    animationError(gobj, false, -14, count);
                }
                else
                {
                    animationError(gobj, false, 14, count);
                }
            }
            else
            {
                gobj.transform.rotation = Quaternion.identity;
            }



        });
    }

    /// <summary>
    /// The delay lets the completion sound and the last piece animation play before the layer
    /// appears.
    /// </summary>
    private IEnumerator openWinLayer(float time)
    {
        yield return new WaitForSeconds(time);
        WinLayer.SetActive(true);
    }

}
