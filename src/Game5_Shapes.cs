/*
 * Runs a shape-matching game. Nine of 44 elements, chosen by shuffling array_random, fill the
 * children of touch_list, and array_random12 gives a shuffled order in which those nine slots are
 * asked for. nextElement sets _CURRENT_ELEMENT and shows its picture over a filling outline, and
 * onClickElement compares the tapped slot with it. A right tap locks input, pops and then hides
 * the tapped item, and moves on after 3 s, or opens WinLayer after the ninth; a wrong tap plays a
 * shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game5_Shapes : MonoBehaviour {
	#region ATRIBUTOS
	public Sprite[] _elements_texture;
	public Sprite[] _elements_sprite;
	bool STOP_GAME = false;

	public GameObject WinLayer;

	public GameObject touch_list, selectedElement, selectedElementBack;
	private int _CURRENT_ELEMENT;
	private int _COUNT;
	static int _TOTAL_ELEMENTS = 44;
	static int _GAME_ELEMENTS = 9;
	private int[] array_random 	= new int[_TOTAL_ELEMENTS];
	private int[] array_random12 = new int[_GAME_ELEMENTS];
	
	public AudioClip soundAcierto, soundFallo, soundComplete, soundSalir;
	AudioSource audioSrc;
    #endregion

    #region EVENTOS
    // Use this for initialization
    void Start() {
		audioSrc = GetComponent<AudioSource> ();

		for (int i = 0; i < this.array_random.Length; i++) {
			this.array_random [i] = i;
		}

		for( int i = 0; i < _GAME_ELEMENTS; i++){
			this.array_random12[i] = i;
		}		

		GameHelper.RandomizeArray (this.array_random);
		GameHelper.RandomizeArray (this.array_random12);

		for( int i = 0; i < _GAME_ELEMENTS; i++){
            // Slot i shows element array_random[i], which can be any of 0 to 43, so both sprite
            // arrays need all 44 entries, indexed alike.
            this.touch_list.transform.GetChild(i).GetComponent<Image>().sprite = this._elements_texture[array_random[i]];
		}		

		StartCoroutine ("nextElement", 0f);
	}

	IEnumerator nextElement(float time) {
		yield return new WaitForSeconds (time);

		STOP_GAME = false;
		//Start the animation
		StartCoroutine("startAnimation", 0f);

		// _CURRENT_ELEMENT is a slot index from 0 to 8, matching numElement in onClickElement.
		this._CURRENT_ELEMENT = array_random12[this._COUNT];

		// Asign sprites
		this.selectedElement.GetComponent<Image>().sprite 		= this._elements_sprite [this.array_random[this._CURRENT_ELEMENT]];
		this.selectedElementBack.GetComponent<Image>().sprite 	= this._elements_texture  [this.array_random[this._CURRENT_ELEMENT]];
		this._COUNT++;
	}


	IEnumerator startAnimation(float time)
    {
        this.selectedElementBack.GetComponent<Image>().fillAmount = 0;
        
        yield return new WaitForSeconds(time);

		audioSrc.PlayOneShot (soundSalir);

        // Steps of 0.02 every 0.01 s take about 50 steps from empty; the fill starts from whatever
        // endAnimation left.
        while (this.selectedElement.GetComponent<Image>().fillAmount < 1){
            this.selectedElement.GetComponent<Image>().fillAmount += 0.02f;
			yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator endAnimation(float time)
    {
        yield return new WaitForSeconds(time);

        // Front fill falls while the back rises by the same step, swapping the two images.
        while (this.selectedElement.GetComponent<Image>().fillAmount > 0)
        {
            this.selectedElement.GetComponent<Image>().fillAmount -= 0.02f;
            this.selectedElementBack.GetComponent<Image>().fillAmount += 0.02f;
            yield return new WaitForSeconds(0.01f);
        }
    }
	#endregion

	#region Funciones
	public void onClickElement(int numElement) {
		if (STOP_GAME) {
			return;
		}

		if (this._CURRENT_ELEMENT == numElement) {
			STOP_GAME = true;

			// Children are found by name, 1 to 9 for slots 0 to 8.
			touch_list.transform.Find (""+(numElement+1)).gameObject.transform.SetSiblingIndex (-1);
			StartCoroutine (ScaleOverTime (0.5f,touch_list.transform.Find (""+(numElement+1)).gameObject,new Vector3 (1.5f, 1.5f, 1f), true));
			StartCoroutine("endAnimation",1f);

			// _COUNT was incremented in nextElement, so it equals nine only while the last element
			// is shown.
			if (this._COUNT == _GAME_ELEMENTS) {
				//YOU HAVE WIN		
				print ("YOU WIN");
				audioSrc.PlayOneShot (soundComplete);


				StartCoroutine ("openWinLayer", 2.5f);

			} else {
				audioSrc.PlayOneShot (soundAcierto);
				StartCoroutine ("nextElement", 3f);
			}
		} else {
			audioSrc.PlayOneShot (soundFallo);

			animationError (touch_list.transform.Find (""+(numElement+1)).gameObject, true, -7, 0);
		}
	}

	//An Alternative, Trigger the tween via ScaleOverTime method
	private IEnumerator ScaleOverTime(float time, GameObject obj, Vector3 destinationScale, bool active)
	{
		Vector3 originalScale = obj.transform.localScale;
		Vector3 originalPosition = obj.transform.localPosition;
		float currentTime = 0.0f;

		// Runs at least one frame even when time is zero; the last lerp can stop short of
		// destinationScale.
		do
		{
			obj.transform.localScale = Vector3.Lerp(originalScale, destinationScale, currentTime / time);
			currentTime += Time.deltaTime;
			yield return null;
		} while (currentTime <= time);

		if (!active) {
			obj.SetActive(false);
		} else {
			// After 1.5 s the item shrinks to zero over 0.25 s and is deactivated by the call with
			// active false, which ends the chain.
			yield return new WaitForSeconds(1.5f);
			StartCoroutine (ScaleOverTime (0.25f,obj, new Vector3 (0, 0, 0), false));
		}

	}

	void animationError(GameObject gobj, bool firstTime, int angle, int count){
        float begin = gobj.transform.rotation.eulerAngles.z;
        float end = begin + angle;
        float duration = 0.2f;

        if (firstTime) {
			duration = duration / 2;
		}

		// Five swings in all: −7 over 0.1 s, then +14, −14, +14, −14 over 0.2 s each, so z goes 0,
		// −7, 7, −7, 7, −7. After the fifth, count reaches 5 and the rotation resets.
		gobj.gameObject.Tween("RotateError" + gobj.name, begin, end, duration,  DigitalRuby.Tween.TweenScaleFunctions.Linear, (t) =>
			{
				gobj.transform.rotation = Quaternion.identity;
				gobj.transform.Rotate(Camera.main.transform.forward, t.CurrentValue);
			},
			(t) => 
			{ 
				count++;
				if( count < 5) {
					if (angle > 0) {
						animationError (gobj, false, -14, count);
					} else {
						animationError (gobj, false, 14, count);
					}
				} else {
					gobj.transform.rotation = Quaternion.identity;
				}
			});
    }

	IEnumerator openWinLayer(float time) {
		yield return new WaitForSeconds (time);

		WinLayer.SetActive (true);
	}
	#endregion
}
