using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moles pop up at random holes; hits raise the progress bar, misses lower it, and a full bar wins.
/// </summary>
public class Game6_Mole : MonoBehaviour {
	public GameObject WinLayer;

	public Transform[] topos;

	private bool STOP_GAME = true;
	private int NUM_TOPOS = 9;

	public AudioClip soundIsir, soundColp, soundComplete;
	AudioSource audioSrc;

    public Image progress_bar;

    // Use this for initialization
    void Start () {
		audioSrc = GetComponent<AudioSource> ();
		Invoke ("loadTopo", 1f);

        STOP_GAME = false;
    }
	
    public void loadTopo() {
        bool found = false;
        int index = 0;
        int tried = 0;

        // Tries random holes until one has no visible mole; once all nine were tried and busy, no
        // mole shows this time.
        while(!found && tried != (1 << this.NUM_TOPOS) - 1){

            index = Random.Range(0, this.NUM_TOPOS);
            tried |= 1 << index;
            bool isActiveTopo = topos[index].Find("topo").gameObject.activeSelf;
            bool isActiveTopoTouch = topos[index].Find("topotouch").gameObject.activeSelf;
            bool isActiveTopoFora = topos[index].Find("topofora").gameObject.activeSelf;

            if (!isActiveTopo && !isActiveTopoTouch && !isActiveTopoFora) {
                found = true;

				StartCoroutine (this.showTopo (index));
			}
        }

        // A new mole is scheduled every 0.2 to 2 s, even after the game stops; showTopo then exits
        // at once.
        float time = Random.Range(0.2f, 2f);
        Invoke("loadTopo", time);
    }

	IEnumerator showTopo(int pos) {
		if (STOP_GAME) {
			yield break;
		}

		audioSrc.PlayOneShot (soundIsir);

		//Topo pujant
		topos [pos].Find ("topo").transform.localPosition = new Vector3 (0, -50);
		topos [pos].Find ("topo").gameObject.SetActive (true);

		float fromPos = -50f;
		float toPos = 0f;

		// Rises from -50 to 0 over 1000, matching the 1 s wait below.
		WordSearch.Tween.PositionY (topos [pos].Find ("topo"), WordSearch.Tween.TweenStyle.EaseIn, fromPos, toPos, 1000, false, WordSearch.Tween.LoopType.None).SetUseRectTransform (true);
		yield return new WaitForSeconds (1f);

		//Mostro el topí sense xarxa que el sosté
		topos [pos].Find ("topofora").gameObject.SetActive (true);

		//Espero un temps aleatori perquè l'usuari el premi
		float timeToHide = Random.Range(0.5f, 1f);
		yield return new WaitForSeconds (timeToHide);

		//Amago l'animació del topo amb la xarxa
		topos [pos].Find ("topofora").gameObject.SetActive (false);

		//I faig que es mogui el topo sense xarxa
		WordSearch.Tween.PositionY (topos [pos].Find ("topo"), WordSearch.Tween.TweenStyle.EaseOut, toPos, fromPos, 500, false, WordSearch.Tween.LoopType.None).SetUseRectTransform (true);
		yield return new WaitForSeconds (0.5f);

		topos [pos].Find ("topo").gameObject.SetActive (false);
		yield return new WaitForSeconds (0.5f);

        // topotouch set by onClickTopo marks a hit; without it the bar drops more at higher
        // difficulty.
        if (!topos [pos].Find ("topotouch").gameObject.activeSelf) {
			//Si el usuario no ha pulsado el topo se empieza a retar la barra.
			if (GameHelper.DIFICULTAD == 1) {
				progress_bar.fillAmount = progress_bar.fillAmount - 0.05f;
			} else if (GameHelper.DIFICULTAD == 2) {
				progress_bar.fillAmount = progress_bar.fillAmount - 0.1f;
			} else {
				progress_bar.fillAmount = progress_bar.fillAmount - 0.15f;
			}
        }

        // Cleared last, so the hole counts as free for loadTopo only after the whole cycle.
        topos [pos].Find ("topotouch").gameObject.SetActive (false);
    }

	public void onClickTopo(int numTopo) {
		if (STOP_GAME) {
			return;
		}

		audioSrc.PlayOneShot (soundColp);
		topos [numTopo].Find ("topo").gameObject.SetActive (false);
		topos [numTopo].Find ("topotouch").gameObject.SetActive (true);

		// Higher difficulty adds less per hit, for example 0.05 at level 3, so more hits are
		// needed.
		if (GameHelper.DIFICULTAD == 1) {
			this.progress_bar.fillAmount = this.progress_bar.fillAmount + 0.1f;
		} else if (GameHelper.DIFICULTAD == 2) {
			this.progress_bar.fillAmount = this.progress_bar.fillAmount + 0.07f;
		} else {
			this.progress_bar.fillAmount = this.progress_bar.fillAmount + 0.05f;
		}

		// fillAmount is clamped to 0 to 1 by Unity UI, so reaching full ends the game.
		if (this.progress_bar.fillAmount >= 1f) {
			STOP_GAME = true;
			audioSrc.PlayOneShot (soundComplete);

			StartCoroutine ("openWinLayer", 2f);
		}
	}

	IEnumerator openWinLayer(float time) {
		yield return new WaitForSeconds (time);

		WinLayer.SetActive (true);
	}
}
