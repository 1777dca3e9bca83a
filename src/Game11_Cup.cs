/*
 * Runs a shell game: a ball is shown under one randomly chosen cup, the cups are shuffled across
 * fixed horizontal slots for a number of moves set by difficulty, and then the player clicks a
 * cup. Start records the slot positions and starts init, which schedules showCup, hideCup and
 * mixCups on timers. mixCups restarts itself until its move count runs out and then starts
 * resumeGame, which is what unlocks input. onClickCup scores the guess on the progress bar and
 * either starts another round through init or opens the win layer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using WordSearch;

public class Game11_Cup : MonoBehaviour
{
	public GameObject WinLayer;
	public GameObject dontTouch;
	/// <summary>
	/// Blocks onClickCup. It starts true, and only resumeGame clears it, so a guess counts only
	/// after every shuffle move has run.
	/// </summary>
	private bool STOP_GAME = true;
	public int MOVIMENTS = 5;
	public int TEMPS = 1000;
	public float TEMPS_ENTRE_MOVIMENTS = 2;
	public GameObject[] cups;
	/// <summary>
	/// Anchored x of each slot, taken from the cups' starting layout. Slots never move; only the
	/// cup in each slot changes.
	/// </summary>
	private float[] positions;
	/// <summary>
	/// cupsOrder[i] is the slot cups[i] moves to on this move. The cups array itself is never
	/// reordered, so an index always names the same cup object.
	/// </summary>
	private int[] cupsOrder;
	/// <summary>
	/// Slot each cup held after the previous move. It carries over between rounds, so a new round
	/// shuffles from wherever the cups ended.
	/// </summary>
	private int[] cupsOrderAnterior;
	/// <summary>
	/// The ball is a child of this cup and moves with it, so the index stays correct through
	/// shuffling.
	/// </summary>
	private int POS_BALL;
	public AudioClip soundTouch;
	public AudioClip soundAcierto;
	public AudioClip soundFallo;
	public AudioClip soundMove;
	public AudioClip soundMix;
	private AudioSource audioSrc;
	public Image progress_bar;


	void Start ()
	{
		audioSrc = GetComponent<AudioSource>();
		if(GameHelper.DIFICULTAD == 1)
		{
			TEMPS = 1000;
			TEMPS_ENTRE_MOVIMENTS = 1.2f;
		}
		else if (GameHelper.DIFICULTAD == 2)
		{
			TEMPS = 600;
			TEMPS_ENTRE_MOVIMENTS = 0.8f;
		}
		else
		{
			TEMPS = 300;
			TEMPS_ENTRE_MOVIMENTS = 0.5f;
		}

		positions = new float[cups.Length];
		cupsOrderAnterior = new int[cups.Length];
		cupsOrder = new int[cups.Length];
		for (int i = 0; i < cups.Length; i++) 
		{
			cupsOrder[i] = i;
			cupsOrderAnterior[i] = i;
			positions [i] = cups [i].GetComponent<RectTransform> ().anchoredPosition.x;
		}


		StartCoroutine(init(0));
	}
	

	/// <summary>
	/// Waits, picks the move count, hides every ball, then places a new one. It lifts the cup 1s
	/// later, lowers it at 3s and shuffles at 4s, with dontTouch covering the cups until
	/// resumeGame.
	/// </summary>
	IEnumerator init (float timeToWait)
	{				
		yield return new WaitForSeconds (timeToWait);
		if(GameHelper.DIFICULTAD == 1)
		{
			MOVIMENTS = 5;
		}
		else if (GameHelper.DIFICULTAD == 2)
		{
			MOVIMENTS = 10;
		}
		else
		{
			MOVIMENTS = 20;
		}

		for (int i = 0; i < cups.Length; i++) 
		{
			cups[i].transform.Find("Ball").gameObject.SetActive(false);
		}

		yield return new WaitForSeconds (0.5f);


		dontTouch.SetActive(true);
		POS_BALL = Random.Range (0, cups.Length);
		cups [POS_BALL].transform.Find("Ball").gameObject.SetActive(true);
		StartCoroutine (showCup (1f, POS_BALL));
		StartCoroutine (hideCup (3f, POS_BALL));
		StartCoroutine ("mixCups", 4f);
	}

	IEnumerator resumeGame (float time)
	{
		yield return new WaitForSeconds (time);
		STOP_GAME = false;
		dontTouch.SetActive (false);
	}

	IEnumerator showCup (float time, int numCup)
	{
		yield return new WaitForSeconds (time);
		Tween.PositionY (cups [numCup].transform.Find("Cup").GetComponent<RectTransform> (), Tween.TweenStyle.EaseOut, 0f, 100f, 500f, false, Tween.LoopType.None).SetUseRectTransform (true);
		Tween.ScaleX (cups [numCup].transform.Find("Sombra").GetComponent<RectTransform> (), Tween.TweenStyle.EaseOut, 1f, 1.4f, 500f, Tween.LoopType.None).SetUseRectTransform (true);
		Tween.ScaleY (cups [numCup].transform.Find("Sombra").GetComponent<RectTransform> (), Tween.TweenStyle.EaseOut, 1f, 1.4f, 500f, Tween.LoopType.None).SetUseRectTransform (true);
		audioSrc.PlayOneShot(soundMove);
	}

	IEnumerator hideCup (float time, int numCup)
	{
		yield return new WaitForSeconds (time);
		Tween.PositionY (cups [numCup].transform.Find("Cup").GetComponent<RectTransform> (), Tween.TweenStyle.EaseIn, 100f, -80f, 500f, false, Tween.LoopType.None).SetUseRectTransform (true);
		Tween.ScaleX (cups [numCup].transform.Find("Sombra").GetComponent<RectTransform> (), Tween.TweenStyle.EaseIn, 1.4f, 1f, 500f, Tween.LoopType.None).SetUseRectTransform (true);
		Tween.ScaleY (cups [numCup].transform.Find("Sombra").GetComponent<RectTransform> (), Tween.TweenStyle.EaseIn, 1.4f, 1f, 500f, Tween.LoopType.None).SetUseRectTransform (true);
		yield return new WaitForSeconds (0.5f);
		audioSrc.PlayOneShot(soundMove);
	}


	IEnumerator mixCups (float time)
	{
		yield return new WaitForSeconds (time);

		// Reshuffles until at least one cup changes slot, so no move looks like a pause.
		bool IGUALS = true;
		while(IGUALS){
			GameHelper.RandomizeArray(cupsOrder);
			for (int i = 0; i < cupsOrder.Length; i++) 
			{
				if (cupsOrder [i] != cupsOrderAnterior [i]) 
				{
					IGUALS = false;
				}
			}
		}

		
		for (int i = 0; i < cupsOrder.Length; i++) 
		{
			RectTransform rectColumn = cups [i].GetComponent<RectTransform> ();
			float startPosX = positions [cupsOrderAnterior[i]];
			float newPosX = positions [cupsOrder[i]];
			Tween.PositionX (rectColumn, Tween.TweenStyle.Linear, startPosX, newPosX, TEMPS, false, Tween.LoopType.None).SetUseRectTransform (true);
			cupsOrderAnterior [i] = cupsOrder [i];
		}

		// Each call is one move. With difficulty 1 the chain runs five times, and the last call
		// hands over to resumeGame instead of shuffling again.
		MOVIMENTS --;
		if(MOVIMENTS>0)
		{
			StartCoroutine ("mixCups", TEMPS_ENTRE_MOVIMENTS);
			audioSrc.PlayOneShot(soundMix);
		}
		else
		{
			StartCoroutine ("resumeGame", TEMPS_ENTRE_MOVIMENTS);
			audioSrc.PlayOneShot(soundMix);
		}
	}

	/// <summary>
	/// Image.fillAmount is clamped to 0..1, so from an empty bar: right gives 0.4, wrong 0.3, right
	/// 0.7, and right 1.1, clamped to 1, which wins.
	/// </summary>
	public void onClickCup(int numCup)
	{
		if (STOP_GAME)
			return;

		StartCoroutine (showCup (0f, numCup));
		if(numCup == POS_BALL)
		{
			audioSrc.PlayOneShot(soundAcierto);
			STOP_GAME = true;

			// Avanzar barra de progreso
			progress_bar.fillAmount += 0.4f;

			StartCoroutine (hideCup (2f, POS_BALL));
			if(progress_bar.fillAmount<1)
			{
				StartCoroutine (init (2f));
			}
			else 
			{
				STOP_GAME = true;
				StartCoroutine("openWinLayer", 1.5f);
			}
		}
		else
		{
			// A miss locks input, shows where the ball was, lowers both cups and starts a fresh
			// round 4s later.
			STOP_GAME = true;
			progress_bar.fillAmount -= 0.1f;
			audioSrc.PlayOneShot(soundFallo);
			StartCoroutine (showCup (1f, POS_BALL) );
			StartCoroutine (hideCup (1f, numCup) );
			StartCoroutine (hideCup (2f, POS_BALL) );
			StartCoroutine (init (4f));
		}
	}

	IEnumerator openWinLayer(float time)
	{
		yield return new WaitForSeconds (time);
		WinLayer.SetActive (true);
	}
}
