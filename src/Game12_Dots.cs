/*
 * Runs a connect-the-dots puzzle: each level is a prefab of dot children loaded from Resources,
 * and the player drags across the dots in child order while a LineRenderer draws the path.
 * TouchScript events feed checkTouch, which advances NEXT_POINT and pins line vertices. Finishing
 * every dot calls checkWin, which reveals the picture, fills the progress bar and then opens the
 * win layer or, through restart, loads the next level. STOP_GAME gates touches and help, and the
 * level number is saved in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WordSearch;
using DigitalRuby.Tween;


public class Game12_Dots : MonoBehaviour 
{
	public GameObject WinLayer;
	public Image progress;
	public Sprite[] _imatges;
	public Sprite[] _imatgesSordos;
	public GameObject btnHelp;

	/// <summary>
	/// Index of the next dot child to touch, and also of the line's trailing vertex that follows
	/// the finger.
	/// </summary>
	private int NEXT_POINT;
	private int POINTS_TO_WIN;
	private int TOTAL_LEVELS;
	private int LEVEL;

	public Transform board;
	public Image imatge;
	public Image imatgeSordo;
	private GameObject zona_crear_puntos;

	public Collider2D btnHelpCollider;

	public LineRenderer lineRenderer;
	private Vector3 posWorld = new Vector3(0, 0, 0);

	private AudioClip[] arraySonidoNumeros;
	public AudioClip soundComplete;
	private AudioSource audioSrc;
	private bool STOP_GAME = true;

	void Start ()
	{
		audioSrc = GetComponent<AudioSource>();

		TOTAL_LEVELS = _imatges.Length;


		// Levels count from 1, and loadLevel reads sprites at LEVEL-1.
		LEVEL = PlayerPrefs.GetInt("GAME12_DOTS", 1);

		imatge.color = new Color (1f, 1f, 1f, 0f);
		arraySonidoNumeros = new AudioClip[25];
		// Clip i is loaded from suffix i+1 and played when dot i is hit.
		string ruta = "numeros/" + GameHelper.IDIOMA + "/translate_tts.";		
		for (int i = 0; i < 25; i++)
		{
			string ruta_final = ruta + (i+1);			
			arraySonidoNumeros [i] = Resources.Load<AudioClip> (ruta_final);
		}

		loadLevel();

	}

	void OnEnable()
	{
		// These are static events, so OnDisable must unsubscribe them.
		TouchScript.OnTouchBegin += OnTouchBegin;
		TouchScript.OnTouchMove += OnTouchMove;
		TouchScript.OnTouchEnd += OnTouchEnd;
	}

	void OnDisable()
	{
		TouchScript.OnTouchBegin -= OnTouchBegin;
		TouchScript.OnTouchMove -= OnTouchMove;
		TouchScript.OnTouchEnd -= OnTouchEnd;
	}

	private void OnTouchBegin(object[] eventData)
	{
		if (STOP_GAME) 
		{
			return;
		}
		checkTouch (eventData);
	}

	private void OnTouchMove(object[] eventData)
	{
		if (STOP_GAME) 
		{
			return;
		}
		checkTouch (eventData);
	}

	private void OnTouchEnd(object[] eventData)
	{
		
	}

	/// <summary>
	/// eventData[0] is the touch's screen point. Touches on the help button are ignored. Hitting
	/// the next dot pins the trailing vertex on it and adds a new one at the same spot. Any other
	/// touch drags the trailing vertex, but only after dot 0 has been hit. Example: after dots 0
	/// and 1, NEXT_POINT is 2, positionCount is 3, and vertex 2 follows the finger.
	/// </summary>
	public void checkTouch (object[] eventData)
	{
		CircleCollider2D nextDot = zona_crear_puntos.transform.GetChild (NEXT_POINT).GetComponent<CircleCollider2D> ();	
		if (btnHelpCollider.bounds.Contains ((Vector2)eventData [0]))
		{			
			return;
		}
		else if (nextDot.bounds.Contains ((Vector2)eventData [0]))
		{			
			audioSrc.PlayOneShot(arraySonidoNumeros[NEXT_POINT]);
			zona_crear_puntos.transform.GetChild (NEXT_POINT).GetComponent<RawImage> ().color = new Color (1f, 1f, 1f, 0f);
			zona_crear_puntos.transform.GetChild (NEXT_POINT).transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);

			Vector3 worldChild = zona_crear_puntos.transform.GetChild (NEXT_POINT).position;
			posWorld = Camera.main.ScreenToWorldPoint (worldChild);
			posWorld = new Vector3 (posWorld.x, posWorld.y, 0);
			lineRenderer.SetPosition (NEXT_POINT, posWorld);

			NEXT_POINT++;
			lineRenderer.positionCount = NEXT_POINT + 1;
			lineRenderer.SetPosition (NEXT_POINT, posWorld);

			// checkWin sets STOP_GAME, which stops later touches from calling GetChild with
			// NEXT_POINT equal to the child count.
			if (NEXT_POINT == POINTS_TO_WIN) 
			{
				checkWin ();
			}
		}
		else
		{
			if (NEXT_POINT != 0)
			{
				Vector3 posTouch = (Vector2)eventData [0];
				posWorld = Camera.main.ScreenToWorldPoint (posTouch);
				posWorld = new Vector3 (posWorld.x, posWorld.y, 0);
				lineRenderer.SetPosition (NEXT_POINT, posWorld);
			}
		}
	}

	public void checkWin()
	{
		STOP_GAME = true;
		// Three completions give 1.02, which clamps to 1 and wins.
		progress.fillAmount = progress.fillAmount + 0.34f; 
		// Closing the loop joins the last dot back to dot 0 while the picture fades in over 3s and
		// out over 1s.
		lineRenderer.loop = true;
		audioSrc.PlayOneShot( soundComplete );

		UnityEngine.Color initColor = new UnityEngine.Color (1f, 1f, 1f, 1f);
		UnityEngine.Color endColor2 = new UnityEngine.Color (1f, 1f, 1f, 0f);

		imatge.gameObject.Tween ("ColorChange", imatge.color, initColor, 3f, TweenScaleFunctions.QuadraticEaseOut, (t) =>
			{
				imatge.color = t.CurrentValue;
			}, (t) => 
			{
				imatge.gameObject.Tween ("ColorChange2", imatge.color, endColor2, 1f, TweenScaleFunctions.QuadraticEaseOut, (t2) =>
					{
						imatge.color = t2.CurrentValue;
					}, 
					(t2) => 
					{
					});
			});

		if (progress.fillAmount >= 1f)
		{
			// GANA!
			LEVEL = LEVEL % TOTAL_LEVELS + 1;
			PlayerPrefs.SetInt ("GAME12_DOTS", LEVEL);

			StartCoroutine("openWinLayer", 4f);
		}
		else
		{
			// restart also advances and saves the level, and cuts the line back to two vertices
			// before loading.
			StartCoroutine ("restart", 4f);
		}		
	}

	public void activeHelp()
	{
		if(STOP_GAME) return;
		btnHelp.SetActive (false);
		Color initColor = new Color32 (244, 43, 43, 255);		
		Color endColor = new Color32 (180, 33, 33, 255);
		animationHelp(initColor, endColor);		
	}

	/// <summary>
	/// Blinks the next dot every 0.3s by calling itself with the colours swapped. Both callbacks
	/// read NEXT_POINT when they run, so a hit moves the blink to the new next dot, and it stops
	/// after the last one.
	/// </summary>
	public void animationHelp (UnityEngine.Color initColor, UnityEngine.Color endColor)
	{
		zona_crear_puntos.transform.GetChild (NEXT_POINT).gameObject.Tween ("ColorChange" + NEXT_POINT, initColor, endColor, 0.3f, TweenScaleFunctions.Linear, (t) =>
		{
			if (NEXT_POINT < POINTS_TO_WIN)
			{
				zona_crear_puntos.transform.GetChild (NEXT_POINT).GetComponent<RawImage> ().color = t.CurrentValue;
			}
		}, 
			(t) => 
			{
				if (NEXT_POINT < POINTS_TO_WIN)
				{
					animationHelp(endColor, initColor);
				}
			}
		);	
	}

	IEnumerator restart (float time)
	{
		yield return new WaitForSeconds (time);

		LEVEL = LEVEL % TOTAL_LEVELS + 1;
		PlayerPrefs.SetInt ("GAME12_DOTS", LEVEL);

		imatge.color = new Color (1f, 1f, 1f, 0f);
		NEXT_POINT = 0;
		lineRenderer.loop = false;
		lineRenderer.positionCount = 2;
		loadLevel ();
		STOP_GAME = false;
	}

	IEnumerator openWinLayer(float time)
	{
		yield return new WaitForSeconds (time);
		WinLayer.SetActive (true);
	}

	public void loadLevel()
	{
		imatge.sprite = _imatges[LEVEL-1];
		imatgeSordo.sprite = _imatgesSordos[LEVEL-1];

		// Removes the previous level's dots before the next prefab is placed under board.
		Destroy(zona_crear_puntos);

		string ruta = "Level" + LEVEL;		
		zona_crear_puntos = Instantiate (Resources.Load (ruta, typeof (GameObject))) as GameObject;
		zona_crear_puntos.transform.SetParent (board.transform);
		zona_crear_puntos.transform.localScale = new Vector3 (1f, 1f, 1f);
		zona_crear_puntos.transform.localPosition = new Vector3 (0f, 0f, 0f);
		// Children are the dots in the order they must be touched.
		POINTS_TO_WIN = zona_crear_puntos.transform.childCount;

		for (int i = 0; i < zona_crear_puntos.transform.childCount; i++) 
		{
			zona_crear_puntos.transform.GetChild (i).transform.localScale = new Vector3 (1f, 1f, 1f);
			zona_crear_puntos.transform.GetChild (i).GetComponent<RawImage> ().color = new Color32 (244, 43, 43, 255);
		}
		Vector3 worldChild1 = Camera.main.ScreenToWorldPoint (zona_crear_puntos.transform.GetChild(0).transform.position);
		worldChild1 = new Vector3 (worldChild1.x, worldChild1.y, 0);


		// Both vertices start on dot 0, so the line has zero length until the first hit.
		lineRenderer.SetPosition (0, worldChild1);
		lineRenderer.SetPosition (1, worldChild1);

		STOP_GAME = false;

		// Difficulty 1 blinks at once, 2 offers the help button, and 3 gives no help.
		if(GameHelper.DIFICULTAD == 1)
		{
			activeHelp ();
		}
		else if (GameHelper.DIFICULTAD == 2)
		{
			btnHelp.SetActive (true);
		}
		else if (GameHelper.DIFICULTAD == 3)
		{
			btnHelp.SetActive (false);
		}
	}
}
