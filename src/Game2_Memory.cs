/*
 * Runs a memory card game. init sizes the grid by GameHelper.DIFICULTAD, createBoard lays out
 * square card prefabs and wires each lid button to onClickCarta with its index, and the textures
 * are dealt in shuffled pairs. Taps are taken two per turn into posTapa and nameTouch, with
 * numTouch as 0 or 1. The second tap compares texture names, sets STOP_GAME so taps are ignored,
 * and starts match or mismatch coroutines that read posTapa later; resumeGame clears STOP_GAME.
 * WinLayer opens once matches reach half the card count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game2_Memory : MonoBehaviour {
	public GameObject prefabCarta;
	public GameObject board;

	public Texture[] texturasCartas;

	public GameObject WinLayer;

	bool STOP_GAME = false;
	int ACIERTOS = 0;
	int ACIERTO_TO_WIN;

	public int COLS = 4;
	public int ROWS = 3;

	private List<GameObject> listaCartas = new List<GameObject>();

	int numTouch = 0;
	string[] nameTouch = new string[]{string.Empty, string.Empty};
	int[] posTapa = new int[]{-1,-1};

	public AudioClip soundTouchCarta, soundAcierto, soundFallo;
	AudioSource audioSrc;

	// Use this for initialization
	void Start () {
		audioSrc = GetComponent<AudioSource> ();
		init ();
	}

	public void init() {
		// 4 by 2 stays for any DIFICULTAD other than 1, 2 or 3.
		this.COLS = 4;
		this.ROWS = 2;

		if (GameHelper.DIFICULTAD == 1) {
			this.COLS = 4;
			this.ROWS = 2;
		} else if (GameHelper.DIFICULTAD == 2) {
			this.COLS = 4;
			this.ROWS = 3;
		} else if (GameHelper.DIFICULTAD == 3) {
			this.COLS = 7;
			this.ROWS = 4;
		}

		// Integer division: level 3 has 7 × 4 = 28 cards, so 14 pairs win.
		ACIERTO_TO_WIN = (ROWS * COLS) / 2;


		// Must run before dealing, since it fills listaCartas.
		createBoard ();

		// Shuffling the textures first changes which ones are used when there are more than
		// NUM_DIFERENTES.
		GameHelper.RandomizeArray (this.texturasCartas);
		int[] array = new int[ROWS * COLS];
		int NUM_DIFERENTES = (ROWS * COLS) / 2;

		for (int i = 0; i < array.Length; i++) {
			// Each texture index appears twice: with 8 cards and 4 pairs the array is
			// 0,1,2,3,0,1,2,3 before shuffling. texturasCartas needs at least NUM_DIFERENTES
			// entries.
			array [i] = i%NUM_DIFERENTES;
		}

		GameHelper.RandomizeArray (array);

		for (int i = 0; i < listaCartas.Count; i++) {
			listaCartas [i].transform.Find ("Interior/Imatge").GetComponent<RawImage> ().texture = texturasCartas [array [i]];
		}
	}

	public void createBoard() {
		float cardSize = 0;
		float containerWidth = this.board.GetComponent<RectTransform>().rect.width;
		float containerHeight = this.board.GetComponent<RectTransform>().rect.height;

		float cardWithContainerRelation = containerWidth / this.COLS;
		float cardHeightContainerRelation = containerHeight / this.ROWS;

		// Takes the smaller of width per column and height per row so the grid fits both ways: an
		// 800 × 400 board with 7 × 4 cards gives min(114.3, 100) = 100.
		if (cardWithContainerRelation > cardHeightContainerRelation) {
			cardSize = cardHeightContainerRelation;
		} else {
			cardSize = cardWithContainerRelation;
		}

		float margin_top = 0;
		float margin_bottom = 0;
		float margin = 0;

		if (margin_top > margin_bottom) {
			margin = margin_bottom;
		} else {
			margin = margin_top;
		}

		// With zero margins this centres the grid: (800 − 7 × 100) / 2 = 50.
		float initX = (containerWidth - (cardSize * this.COLS) - (margin * (this.COLS + 1))) / 2f + margin;
		float initY = (containerHeight - (cardSize * this.ROWS) - (margin * (this.ROWS + 1))) / 2f + margin;
		int contador = 0;

		for (int i = 0; i < this.ROWS; i++) {
			for (int j = 0; j < this.COLS; j++) {
				Vector3 pos = new Vector3 (j * (cardSize + margin) + initX, i * (cardSize + margin) + initY, 0);
				GameObject cardObject = Instantiate (this.prefabCarta, pos, Quaternion.identity);
                cardObject.transform.SetParent(board.transform);
                cardObject.transform.localScale = new Vector3(1, 1, 1);
                cardObject.transform.localPosition = pos;
                cardObject.GetComponent<RectTransform>().sizeDelta = new Vector2(cardSize, cardSize);

                // A per-iteration copy: capturing contador itself would give every listener its
                // final value.
                int num = contador;
				cardObject.transform.Find ("Tapa").GetComponent<Button> ().onClick.AddListener (() => onClickCarta (num));
			
				this.listaCartas.Add (cardObject);

				contador++;
			}
		}
	}

	public void onClickCarta(int numCarta) {
		if (STOP_GAME) {
			return;
		}

		// Stored before the duplicate check, so the next tap overwrites this slot.
		posTapa [numTouch] = numCarta;

		// A turn's second tap on its first card is ignored, leaving numTouch unchanged.
		if (numTouch == 1 && posTapa [0] == posTapa [1]) {
			print ("toca una carta diferente... ");
			return;
		}
			


		audioSrc.PlayOneShot (soundTouchCarta);

		Animator animator = listaCartas [numCarta].transform.Find ("Tapa").GetComponent<Animator> ();
		animator.Play ("AbrirTapa");

		Animator animatorCarta = listaCartas [numCarta].transform.Find ("Interior").GetComponent<Animator> ();
		animatorCarta.Play ("AbrirCarta");

		nameTouch [numTouch] = listaCartas [numCarta].transform.Find ("Interior/Imatge").GetComponent<RawImage> ().texture.name;
		// Match timings: success effects at 0.8 s and taps back at 1 s; mismatch effects at 0.4 s
		// and taps back at 1.2 s. The coroutines read posTapa after their delay, and STOP_GAME
		// keeps new taps out until then.
		if (this.numTouch == 1) {
			this.numTouch = 0;

			this.STOP_GAME = true;

			if (nameTouch [0] == nameTouch [1]) {
				StartCoroutine ("animacionAcierto", 0.8f);
				StartCoroutine ("resumeGame", 1f);

				ACIERTOS++;
				if (ACIERTOS >= ACIERTO_TO_WIN) {
					StartCoroutine ("openWinLayer", 1f);
				} 
			} else {
				StartCoroutine ("animacionFallo", 0.4f);
				StartCoroutine ("resumeGame", 1.2f);
			}
		} else {
			this.numTouch++;
		}
	}

	IEnumerator animacionAcierto(float time) {
		yield return new WaitForSeconds (time);

		audioSrc.PlayOneShot (soundAcierto);
		Animator animCarta1 = listaCartas[posTapa[0]].transform.Find ("Interior").GetComponent<Animator> ();
		Animator animCarta2 = listaCartas[posTapa[1]].transform.Find ("Interior").GetComponent<Animator> ();

		animCarta1.Play ("AciertoCarta");
		animCarta2.Play ("AciertoCarta");
	}

	IEnumerator animacionFallo(float time) {
		yield return new WaitForSeconds (time);

		audioSrc.PlayOneShot (soundFallo, 0.5f);

		Animator animCarta1 = listaCartas[posTapa[0]].transform.Find ("Interior").GetComponent<Animator> ();
		Animator animCarta2 = listaCartas[posTapa[1]].transform.Find ("Interior").GetComponent<Animator> ();

		animCarta1.Play ("FalloCarta");
		animCarta2.Play ("FalloCarta");


		//WAIT FIRST ANIMATION CARD.
		yield return new WaitForSeconds (0.5f);

		// Lids close at 0.4 + 0.5 = 0.9 s, before resumeGame re-enables taps at 1.2 s.
		Animator animTapa1 = listaCartas[posTapa[0]].transform.Find ("Tapa").GetComponent<Animator> ();
		Animator animTapa2 = listaCartas[posTapa[1]].transform.Find ("Tapa").GetComponent<Animator> ();

		animTapa1.Play ("CerrarTapa");
		animTapa2.Play ("CerrarTapa");

		animCarta1 = listaCartas [posTapa [0]].transform.Find ("Interior").GetComponent<Animator> ();
		animCarta2 = listaCartas [posTapa [1]].transform.Find ("Interior").GetComponent<Animator> ();
		animCarta1.Play ("CerrarCarta");
		animCarta2.Play ("CerrarCarta");
	}

	IEnumerator resumeGame(float time) {
		yield return new WaitForSeconds (time);

		this.STOP_GAME = false;
	}

	IEnumerator openWinLayer(float time) {
		yield return new WaitForSeconds (time);

		WinLayer.SetActive (true);
	}
}
