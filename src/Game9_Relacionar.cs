/*
 * Runs a matching game. Three images on the left and their three partners on the right are placed
 * in random order, and the player drags a line from one side to the other to join a pair.
 * TouchScript events feed checkTouch, which anchors a line at the first piece touched, moves its
 * loose end with the finger, and calls comprobarAcierto when a piece on the other side is reached.
 * Each found pair keeps its own LineRenderer, indexed by ACIERTOS. After three pairs, the level
 * advances, is saved in PlayerPrefs and the board is rebuilt, until the progress bar fills and the
 * win layer opens. STOP_GAME gates touch input while results and resets are pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Random = System.Random;

public class Game9_Relacionar : MonoBehaviour {

    public GameObject WinLayer;

    public Image progress;

    /// <summary>
    /// PlayerPrefs key that holds the next level number between sessions.
    /// </summary>
    private const string BASE_GAME_NAME = "GAME9_RELACIONAR";

    private bool STOP_GAME = true;
    private int ACIERTOS = 0;
    /// <summary>
    /// Pairs per level. This is also the number of pieces per side, of LineRenderers used and of
    /// entries in puntsLineRenderer.
    /// </summary>
    private int ACIERTOS_TO_WIN = 3;
    public Sprite[] _imatges;

    public Transform _zona_left;
    public Transform _zona_right;

    /// <summary>
    /// Row of _ARRAY_LEVELS in play, 0..10.
    /// </summary>
    private int LEVEL;
    public LineRenderer[] lineRenderer;

    //resources
    private AudioClip[] arraySonidoParaules;

    public AudioClip soundTouch;
    public AudioClip soundAcierto;
    public AudioClip soundFallo;
    public AudioClip soundComplete;
    private AudioSource audioSrc;

    private int TOTAL_LEVELS_UNIR = 11;
    /// <summary>
    /// Each row is one level. Columns 0-2 are left images and columns 3-5 their partners in the
    /// same order, so column c pairs with column c + 3. Values are 1-based positions in _imatges.
    /// </summary>
    private int[,] _ARRAY_LEVELS = {{ 1,3,5,2,4,6}//Teatre1
                                     ,{ 7,9,11,8,10,12}//números
                                     ,{ 13,15,17,14,16,18}//números
                                     ,{ 19,21,23,20,22,24}//frutes
                                     ,{ 25,27,29,26,28,30}//Vegetals
                                     ,{ 31,33,35,32,34,36}//Ciutat
                                     ,{ 37,39,41,38,40,42}//Instruments
                                     ,{ 43,44,45,7,9,11}//Food
                                     ,{ 46,48,50,47,49,51} //Adjectius
                                     ,{ 52,53,54,2,4,6} //Instruments2
                                     ,{ 55,56,57,13,15,17} }; //semaine

    private Vector3 posWorld = new Vector3(0,0,0);

	/// <summary>
	/// One state per line: -1 when no line is being drawn, otherwise the index of the line end that
	/// follows the finger (1 when the line started on a right piece, 0 when it started on a left
	/// one).
	/// </summary>
	private int[] puntsLineRenderer = { -1,-1,-1};

    /// <summary>
    /// Pair number of the last right piece touched (index 0) and left piece touched (index 1), or
    /// -1 when none; a match needs both set and equal.
    /// </summary>
    private int[] piezasTocadas = { -1, -1 };


    /// <summary>
    /// Subscribing here and removing the handlers in OnDisable means a disabled object stops
    /// receiving the static touch events.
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

    // Use this for initialization
    void Start () {

        //componentes
		audioSrc = GetComponent<AudioSource> ();

		//inicializar
		//playerPrefs con el nivel a jugar
		LEVEL = PlayerPrefs.GetInt (BASE_GAME_NAME, 1);

		//METODOS DE INICIO

		init ();

    }

	/*
	* Inicializar el layer
	*/
	public void init() {
		//reiniciar contador aciertos
		ACIERTOS = 0;
		// Left columns are 0..2 and right columns 3..5; shuffling each array gives the random
		// placement on that side.
		int[] arrayL = new int[ACIERTOS_TO_WIN];
		int[] arrayR = new int[ACIERTOS_TO_WIN];
		for (int i = 0; i < ACIERTOS_TO_WIN; i++) {
			arrayL [i] = i;
			arrayR [i] = i + ACIERTOS_TO_WIN;
		}

		//para random
		GameHelper.RandomizeArray (arrayL);
		GameHelper.RandomizeArray (arrayR);

		//asignar imagenes y nombre del child
		for (int i = 0; i < ACIERTOS_TO_WIN; i++) {
			int rand = arrayL [i];
			// Both sides are named by pair number 1..3. A left piece from column c gets c + 1, and
			// a right piece from column c + 3 gets (c + 3) - 2. For example, column 1 on the left
			// and column 4 on the right are both named "2".
			_zona_left.GetChild (i).gameObject.name = "" + (rand + 1);
			_zona_left.GetChild (i).GetComponent<Image> ().sprite = _imatges [_ARRAY_LEVELS[LEVEL,rand]-1];
			// Full opacity and enabled colliders undo the greying and disabling applied to matched
			// pieces in the previous level.
			_zona_left.GetChild (i).GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			_zona_left.GetChild (i).GetComponent<BoxCollider2D> ().enabled = true;
		}

		for (int i = 0; i < ACIERTOS_TO_WIN; i++) {
			int rand = arrayR [i];
			_zona_right.GetChild (i).gameObject.name = "" + (rand - 2);
			_zona_right.GetChild (i).GetComponent<Image> ().sprite = _imatges [_ARRAY_LEVELS[LEVEL,rand]-1];
			_zona_right.GetChild (i).GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			_zona_right.GetChild (i).GetComponent<BoxCollider2D> ().enabled = true;
		}

		//sortida
		STOP_GAME = false;
	}

    /*
     * Método que comprueba si has tocado una imagen 
     */
    public void checkTouch(object[] eventData) {

        //si el juego no ha acabado
        if (STOP_GAME) {
			return;
		}
        // Set when the touch lands on a piece, so the finger-following update at the end does not
        // move the end just placed on it.
        bool update = false;
        for (int i = 0; i < ACIERTOS_TO_WIN; i++)
        {
           
            //derecha
            if (puntsLineRenderer[ACIERTOS] != 1) {
                BoxCollider2D collider = _zona_right.GetChild(i).GetComponent<BoxCollider2D>();

                if (collider.bounds.Contains((Vector2)eventData[0]))
                {
                    audioSrc.PlayOneShot(soundTouch);

                    piezasTocadas[0] = int.Parse(_zona_right.GetChild(i).name);

                    Vector3 pos = _zona_right.GetChild(i).position;
                    // The piece position is treated as a screen point and converted to world space
                    // for the line, with z forced to 0.
                    posWorld = Camera.main.ScreenToWorldPoint(pos);
                    posWorld = new Vector3(posWorld.x, posWorld.y, 0);
                    lineRenderer[ACIERTOS].SetPosition(0, posWorld);
                    // On the first piece, both ends go to it and the state records that end 1 is
                    // loose. Otherwise this is the far end of a line started on the left, and the
                    // pair is checked.
                    if (puntsLineRenderer[ACIERTOS] == -1) {
                        lineRenderer[ACIERTOS].SetPosition(1, posWorld);
                        puntsLineRenderer[ACIERTOS] = 1;
                    } else
                        comprobarAcierto();
                    update = true;

                }
            }
            // Izquierda
            if (puntsLineRenderer[ACIERTOS] != 0) {
                BoxCollider2D collider = _zona_left.GetChild(i).GetComponent<BoxCollider2D>();

                if (collider.bounds.Contains((Vector2)eventData[0]))
                {
                    audioSrc.PlayOneShot(soundTouch);

                    piezasTocadas[1] = int.Parse(_zona_left.GetChild(i).name);

                    Vector3 pos = _zona_left.GetChild(i).position;
                    posWorld = Camera.main.ScreenToWorldPoint(pos);
                    posWorld = new Vector3(posWorld.x, posWorld.y, 0);
                    lineRenderer[ACIERTOS].SetPosition(1, posWorld);

                    // Mirrors the right side: a line started here anchors end 1 and leaves end 0
                    // loose, stored as state 0.
                    if (puntsLineRenderer[ACIERTOS] == -1) {
                        lineRenderer[ACIERTOS].SetPosition(0, posWorld);
                        puntsLineRenderer[ACIERTOS] = 0;
                    } else
                        comprobarAcierto();
                    update = true;
                }
            }
        }
        
        // Update línea
        if ((!update) && (puntsLineRenderer[ACIERTOS] != -1))
        {
            Vector3 pos = (Vector2)eventData[0];
            posWorld = Camera.main.ScreenToWorldPoint(pos);
            posWorld = new Vector3(posWorld.x, posWorld.y, 0);
            lineRenderer[ACIERTOS].SetPosition(puntsLineRenderer[ACIERTOS], posWorld);
        }
    }

    public void comprobarAcierto() {
		// Input is locked first. A correct match unlocks it at once; a wrong one unlocks only when
		// limpiarLineRenderer finishes a second later.
		STOP_GAME = true;

        // init gave both pieces of a pair the same name, so equal numbers mean a correct pair.
        if (piezasTocadas[0] != -1 && piezasTocadas[1] != -1 && piezasTocadas[0] == piezasTocadas[1]) {

			 
            // The matched pieces lose their colliders and drop to alpha 150, marking them as used.
            _zona_right.Find("" + piezasTocadas [0]).GetComponent<BoxCollider2D> ().enabled = false;
            _zona_left.Find("" + piezasTocadas [0]).GetComponent<BoxCollider2D> ().enabled = false;

			//poner imagen en gris
			_zona_right.Find("" + piezasTocadas [0]).GetComponent<Image> ().color = new Color32 (255, 255, 255, 150);
			_zona_left.Find("" + piezasTocadas [0]).GetComponent<Image> ().color = new Color32 (255, 255, 255, 150);

			//borrar la línea
			puntsLineRenderer [ACIERTOS] = -1;

			//Borrar imagenes tocadas
            piezasTocadas[0] = -1;
            piezasTocadas[1] = -1;

            //actualizar contador de aciertos y posición lineRenderer
            ACIERTOS++;

            // sonido acierto
            audioSrc.PlayOneShot(soundAcierto);

			// The line for this pair stays drawn, because ACIERTOS has advanced and the next touch
			// draws on the next LineRenderer.
			STOP_GAME = false;
        }
		else 
	    {
			//EFECTO SONORO FALLO
			audioSrc.PlayOneShot(soundFallo);

			//borrar la linea
			puntsLineRenderer[ACIERTOS] = -1;

			//Borrar imagenes tocadas
			piezasTocadas[0] = -1;
			piezasTocadas[1] = -1;



			//borrar linea
			StartCoroutine(limpiarLineRenderer(1.0f, ACIERTOS));
			// Returning skips the level check; the wrong line is cleared and input reopened after
			// one second.
			return;
		}

		if (ACIERTOS == ACIERTOS_TO_WIN) {
			//cambio de nivel
            ACIERTOS = 0;
			STOP_GAME = true;//inicializar cuidado!!!!

            // From an empty bar, three levels give 0.78 and the fourth gives 1.04, which passes
            // the 1.0 check below.
            progress.fillAmount = progress.fillAmount + 0.26f;

            //EFECTO SONORO WIN ROUND
            audioSrc.PlayOneShot(soundComplete);

            //change level
            LEVEL = (LEVEL + 1) % TOTAL_LEVELS_UNIR;
			// Saved after the wrap, so a later session starts on the following level; level 10
			// wraps to 0.
			PlayerPrefs.SetInt (BASE_GAME_NAME, LEVEL);

			if (progress.fillAmount >= 1.0f) {
				// STOP_GAME stays true on this path, so the finished board ignores touches under
				// the win layer.
				StartCoroutine("openWinLayer",2f);
			} else {
				
				// All three pair lines are cleared at 2 s, and init rebuilds the board at 2.5 s.
				StartCoroutine(limpiarLineRenderer(2.0f, 0));
				StartCoroutine(limpiarLineRenderer(2.0f, 1));
				StartCoroutine(limpiarLineRenderer(2.0f, 2));

				//restart
				StartCoroutine("restart",2.5f);
				
			}
		}
	}

    void OnTouchBegin(object[] eventData)
    {
        if (STOP_GAME)
        {
            return;
        }
        checkTouch(eventData);
	}

    void OnTouchMove(object[] eventData)
    {
        if (STOP_GAME)
        {
            return;
        }
        checkTouch(eventData);
    }

    void OnTouchEnd(object[] eventData)
    {
        // Lifting the finger drops any half-drawn line.
        puntsLineRenderer[ACIERTOS] = -1;

        if (!STOP_GAME)
        {
            // Clears only while input is open; while it is locked, the coroutine started by
            // comprobarAcierto clears the line instead.
            StartCoroutine(limpiarLineRenderer(0.0f, ACIERTOS));
        }
        
        
    }

    /// <summary>
    /// Collapses both ends of line pos onto one point so it has zero length, then resets the
    /// current line state and reopens input.
    /// </summary>
    IEnumerator limpiarLineRenderer(float time, int pos) {
		yield return new WaitForSeconds(time);
		posWorld.x = posWorld.y = 0f;
		posWorld.z = -10.0f;
		
		lineRenderer [pos].SetPosition(0, posWorld);
		lineRenderer [pos].SetPosition(1, posWorld);
		puntsLineRenderer[ACIERTOS] = -1;
        STOP_GAME = false;
    }

	IEnumerator restart(float time) {
		yield return new WaitForSeconds (time);
		init ();
	}

	IEnumerator openWinLayer(float time) {
		yield return new WaitForSeconds (time);
		WinLayer.SetActive (true);
	}

}
