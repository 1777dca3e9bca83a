/*
 * Plays nine piano sounds per mode, loaded from Resources at piano/<MODE>/1 to piano/<MODE>/9, and
 * swaps the nine button sprites and the highlighted mode button when the mode changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game1_PianoSounds : MonoBehaviour {
	public Sprite[] images1;
	public Sprite[] images2;
	public Image[] soundButtons;
	public Image[] modeButtons;
	public GameObject pantalla;

	AudioSource audioSource;
	AudioClip[] arraySonidos;
	public AudioClip soundTouch;

	public int MODE = 1;

	void Awake()
	{
		this.audioSource = GetComponent<AudioSource>();
	}
	// Use this for initialization
	void Start () {
		loadSounds ();
		changeMode (1);
	}

	/// <summary>
	/// NUM_SOUND is 0-based, from 0 to 8; stopping first cuts off any sound still playing.
	/// </summary>
	public void playSound(int NUM_SOUND) {
		pantalla.SetActive (false);
		this.audioSource.Stop ();
		this.audioSource.PlayOneShot (arraySonidos [NUM_SOUND]);
	}

	public void changeMode(int NUM_MODE) {
		pantalla.SetActive (false);
		this.MODE = NUM_MODE;
		this.audioSource.Stop ();
		this.audioSource.PlayOneShot (soundTouch);
		loadSounds ();
		loadTextures ();
		for (int i = 0; i < 2; i++) {
			modeButtons [i].color = Color.white;
		}
		// MODE must be 1 or 2, since it indexes the two mode buttons; the chosen one gets alpha 80
		// of 255.
		modeButtons[this.MODE-1].color = new Color32 (255, 255, 255, 80);
	}

	public void loadSounds() {
		arraySonidos = new AudioClip[9];

		string url = "piano/";
		url = url + MODE + "/";

		for (int i = 0; i < 9; i++) {
			string sound = url + (i + 1);
			arraySonidos [i] = Resources.Load<AudioClip> (sound);
		}
	}

	public void loadTextures() {
		if (MODE == 1) {
			for (int i = 0; i < 9; i++) {
				soundButtons [i].sprite = images1 [i];
			}
		} else if (MODE == 2) {
			for (int i = 0; i < 9; i++) {
				soundButtons [i].sprite = images2 [i];
			}
		}
	}
}
