using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Acts each time the end-of-game panel is enabled. It requests an interstitial, plays the win or
/// lose sound, and sets the text language from GameHelper.IDIOMA. After _TIME seconds it replaces
/// the message with the continue/exit menu. On a win, overlay particles start at 1.8 seconds and
/// stop when the menu appears. Both buttons show the interstitial before loading a scene: the
/// current scene again to continue, or MainMenu to exit.
/// </summary>
public class WinScript : MonoBehaviour {


	public bool WIN_TEXT = true;

	public AudioClip soundWin;
	public AudioClip soundLose;

	private AudioSource audioSource;

	/// <summary>
	/// This is a delay in seconds. With particles starting at 1.8, they play for about 3.2 seconds
	/// before the menu stops them.
	/// </summary>
	private int _TIME = 5;

	public GameObject textWin;

	public GameObject menuExit;

	public Text txtContinue;
	public Text txtExit;

	private void OnEnable(){
		 
		GameHelper.RequestInterstitial ();

		audioSource = GetComponent<AudioSource> ();

		if(WIN_TEXT){
			audioSource.PlayOneShot (soundWin);
		}else{
			audioSource.PlayOneShot (soundLose);
		}
	
		StartCoroutine(showMenu());

		if(WIN_TEXT){
			StartCoroutine(showParticles(1.8f));
		}

		// IDIOMA 2 selects Spanish, 1 selects English, and any other value selects Portuguese.
		if(GameHelper.IDIOMA == 2){
			textWin.GetComponent<Text>().text = "¡BIEN HECHO!";
			txtContinue.text = "Continuar";
			txtExit.text = "Salir";
		}else if(GameHelper.IDIOMA == 1){
			textWin.GetComponent<Text>().text = "GOOD JOB!";
			txtContinue.text = "Continue";
			txtExit.text = "Exit";
		}else{
			textWin.GetComponent<Text>().text = "BEM FEITO!";
			txtContinue.text = "Continuar";
			txtExit.text = "Sair";
		}

		// On a loss the message is hidden at once, so after the delay only the menu appears.
		if(!WIN_TEXT){
			textWin.SetActive(false);
		}

	}

	


	IEnumerator showParticles(float time){

		yield return new WaitForSeconds(time);

		OverlayParticles.ShowContinuousParticles ();
	}



	IEnumerator showMenu(){

		yield return new WaitForSeconds(_TIME);

		textWin.SetActive (false);

		menuExit.SetActive (true);

		if(WIN_TEXT){
			OverlayParticles.StopContinuousParticles ();
		}

	}



	/// <summary>
	/// Cuando se da click en continuar reinicia la escena
	/// </summary>
	public void clickContinue(){
		
		GameHelper.ShowIntestitial();
		resetScene ();
	}

	/// <summary>
	/// Retornars to main menu.
	/// </summary>
	public void returnToMainMenu(){
		
		GameHelper.ShowIntestitial();

		SceneManager.LoadScene ("MainMenu");
	
	}

	private void resetScene(){
		// Reloading the active scene by its name restarts the current game from scratch.
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}
		


}
