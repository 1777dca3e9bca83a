/*
 * Runs the main menu. On start it restores the saved language and difficulty from PlayerPrefs and
 * counts launches to decide when to show a rating prompt. It translates that prompt from the
 * system language and, while GameHelper.FIRST_TIME is set, starts ads and checks Firebase. Buttons
 * call loadGame to log an event and open a game scene, and selectLanguage or selectDifficulty to
 * store the choice in GameHelper and PlayerPrefs and restyle the buttons. The parental button must
 * be held down: pointer-down sets the static parentalTouch flag, which Update reads to fill an
 * indicator. Analytics events go out only after the Firebase check has set
 * GameHelper.FIREBASE_READY.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{	
	public byte opacityIdioma = 80;

	public RawImage btnEs;
	public RawImage btnUsa;
	public RawImage btnPt;
	public AudioClip soundTouch;

	private int RATE_COUNT;

	public GameObject rateDialog;

	public Text txtRateDialog;
	public Text txtRateYes;
	public Text txtRateNo;




	public static bool parentalTouch;
	private float timeParentalTouch;
	public float parentalTimeToOpen = 2.5f;
	public Image parentalImage;
	public AudioClip[] arraySoundIdiomes = new AudioClip[3];


	public GameObject diffultyScreen,btnFacil,
	btnMedio,btnDificil,btnDificultad,btnExitGame;



	private AudioSource audioSrc;


	private void Start()
	{	
		// FIRST_TIME is cleared straight away, so ad setup and the Firebase check happen once
		// while the flag stays false, even though Start runs on every load of this scene.
		if(GameHelper.FIRST_TIME)
		{
			print ("-- Init Ads --");
			string appId = "YOUR_ADMOB_APP_ID";
			GoogleMobileAds.Api.MobileAds.Initialize(appId);

			GameHelper.FIRST_TIME = false;

			//Check Firebase
			Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
				// This continuation runs after the dependency check completes. Only an Available
				// status sets FIREBASE_READY; until then, or on any other status, sendAnalyticsMsg
				// sends nothing.
				Firebase.DependencyStatus dependencyStatus = task.Result;
				if (dependencyStatus == Firebase.DependencyStatus.Available) {
					GameHelper.FIREBASE_READY = true;
				} else {
					Debug.LogError(
						"Could not resolve all Firebase dependencies: " + dependencyStatus);
				}
			});

		}

		audioSrc = GetComponent<AudioSource>();
		// Keeps the screen from dimming while the menu is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// When nothing is saved, both default to 1: the English button is highlighted and easy
		// difficulty is selected.
		int selectedLanguage = PlayerPrefs.GetInt ("LANGUAGE",1);
		int selectedDifficulty = PlayerPrefs.GetInt ("DIFICULTAD",1);

		// This also writes the value back to PlayerPrefs. If GameHelper.DIFICULTAD already equals
		// the saved value, it also closes the difficulty screen and logs its event.
		selectDifficulty(selectedDifficulty);

		int count = PlayerPrefs.GetInt ("RATE_COUNT",0);

		// The count is read before it is incremented, so the dialog opens when the stored count is
		// 15, 30, 45 and so on. For example, a launch that reads 15 shows the dialog and stores
		// 16. A stored 0 never shows it.
		if(count % 15 == 0 && count > 0)
		{
			openRateDialog();
		}
		count++;

		PlayerPrefs.SetInt ("RATE_COUNT",count);

		// The IDIOMA set in this block is overwritten by selectLanguage below with the saved
		// choice. In effect, the system language only decides the text of the rating dialog.
		GameHelper.IDIOMA = 1;

		if (Application.systemLanguage.ToString() == "Spanish") {
			txtRateDialog.text = "Su opinión es importante, ¿le gustaría calificar esta aplicación?";
			txtRateYes.text = "Si";
			txtRateNo.text = "No";
			GameHelper.IDIOMA = 2;

		} else if(Application.systemLanguage.ToString() == "Portuguese") {

			txtRateDialog.text = "A sua opinião é importante, que gostaria de votar neste aplicativo?";
			txtRateYes.text = "Sim";
			txtRateNo.text = "Não";
			GameHelper.IDIOMA = 3;

		}



		selectLanguage(selectedLanguage);


	}


	private void Update(){

		// The fill grows in proportion to hold time. With parentalTimeToOpen at 2.5, holding for
		// 1.25 seconds gives a fill of 0.5.
		if(parentalTouch){
			timeParentalTouch += Time.deltaTime;
			parentalImage.fillAmount = timeParentalTouch / parentalTimeToOpen;

		}
	}

	public void loadGame(int numberGame){

		// The touch sound plays even when numberGame matches no case, and then no scene loads.
		audioSrc.PlayOneShot (soundTouch);
	
		// Values 1 to 12 each log an event named after the scene and then load that scene by the
		// same name.
		switch(numberGame){

		case 1 : 
			sendAnalyticsMsg ("Game1_Piano");
			SceneManager.LoadScene("Game1_Piano");
			break;
		case 2 : 
			sendAnalyticsMsg ("Game2_Memory");
			SceneManager.LoadScene("Game2_Memory");
			break;
		case 3 : 
			// Only the two maze entries set GAME_CONTROL: this one sets 0 and game 7 sets 1. Every
			// other game leaves it as it was.
			GameHelper.GAME_CONTROL = 0;
			sendAnalyticsMsg ("Game3_MazeTouch");
			SceneManager.LoadScene("Game3_MazeTouch");
			break;
		case 4 : 
			sendAnalyticsMsg ("Game4_Paint");
			SceneManager.LoadScene("Game4_Paint");
			break;
		case 5 : 
			sendAnalyticsMsg ("Game5_Shapes");
			SceneManager.LoadScene("Game5_Shapes");
			break;
		case 6 : 
			sendAnalyticsMsg ("Game6_Mole");
			SceneManager.LoadScene("Game6_Mole");
			break;
		case 7 : 
			GameHelper.GAME_CONTROL = 1;
			sendAnalyticsMsg ("Game7_MazeAccel");
			SceneManager.LoadScene("Game7_MazeAccel");
			break;
		case 8 : 
			sendAnalyticsMsg ("Game8_Animals");
			SceneManager.LoadScene("Game8_Animals");
			break;
		case 9 : 
			sendAnalyticsMsg ("Game9_Relacionar");
			SceneManager.LoadScene("Game9_Relacionar");
			break;
		case 10 : 
			sendAnalyticsMsg ("Game10_Cloud");
			SceneManager.LoadScene("Game10_Cloud");
			break;
		case 11 : 
			sendAnalyticsMsg ("Game11_Cup");
			SceneManager.LoadScene("Game11_Cup");
			break;

		case 12 : 
			sendAnalyticsMsg ("Game12_Dots");
			SceneManager.LoadScene("Game12_Dots");
			break;

		
		}

	}

	public void selectLanguageWithSound(int lan){
		// lan is 1-based, so it must be 1 to 3 to index the three-element clip array. Any other
		// value throws before the language is set.
		audioSrc.PlayOneShot (arraySoundIdiomes[lan-1]);
		selectLanguage (lan);
	}

	




	/// <summary>
	/// Seleciona el idioma
	/// </summary>
	public void selectLanguage(int lan){


		// The choice goes into GameHelper for other scenes and into PlayerPrefs for the next
		// launch.
		GameHelper.IDIOMA = lan;

		PlayerPrefs.SetInt ("LANGUAGE", lan);

		// The chosen flag gets full alpha (255) and the others get opacityIdioma (80 by default).
		// Any value other than 1 or 2 highlights the Portuguese button.
		if (lan == 1){
			btnUsa.color = new Color32(255,255,255,255);
			btnEs.color = new Color32 (255,255,255,opacityIdioma);
			btnPt.color = new Color32 (255,255,255,opacityIdioma);
		} else if (lan == 2){
			btnUsa.color = new Color32(255,255,255,opacityIdioma);
			btnEs.color = new Color32 (255,255,255,255);
			btnPt.color = new Color32 (255,255,255,opacityIdioma);
		} else{
			btnUsa.color = new Color32(255,255,255,opacityIdioma);
			btnEs.color = new Color32 (255,255,255,opacityIdioma);
			btnPt.color = new Color32 (255,255,255,255);
		}


	}




	//the method change the difficulty game
	public void selectDifficulty(int dif){

		// Tapping the difficulty that is already selected closes the screen. Tapping a different
		// one only restyles the buttons and leaves the screen open.
		if(GameHelper.DIFICULTAD == dif){
			closeDifficultyScreen();
		}

		GameHelper.DIFICULTAD = dif;
		PlayerPrefs.SetInt ("DIFICULTAD",dif);

		// The chosen button is scaled to 1 with its "disabled" child hidden; the others are scaled
		// to 0.9 with the overlay shown. The difficulty button shows only the matching image
		// child. Any value other than 1 or 2 is styled as hard. The child names must match the
		// hierarchy, or Find returns null.
		if(dif == 1){

			btnFacil.transform.localScale = new Vector3(1,1,1);
			btnMedio.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			btnDificil.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			btnFacil.transform.Find("disabled").gameObject.SetActive(false);
			btnMedio.transform.Find("disabled").gameObject.SetActive(true);
			btnDificil.transform.Find("disabled").gameObject.SetActive(true);

			btnDificultad.transform.Find("ImagenFacil").gameObject.SetActive(true);
			btnDificultad.transform.Find("ImagenMedio").gameObject.SetActive(false);
			btnDificultad.transform.Find("ImagenDificil").gameObject.SetActive(false);

		}else if(dif == 2){
			btnFacil.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			btnMedio.transform.localScale = new Vector3(1f,1f,1f);
			btnDificil.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			btnFacil.transform.Find("disabled").gameObject.SetActive(true);
			btnMedio.transform.Find("disabled").gameObject.SetActive(false);
			btnDificil.transform.Find("disabled").gameObject.SetActive(true);


			btnDificultad.transform.Find("ImagenFacil").gameObject.SetActive(false);
			btnDificultad.transform.Find("ImagenMedio").gameObject.SetActive(true);
			btnDificultad.transform.Find("ImagenDificil").gameObject.SetActive(false);

		}else{
			btnFacil.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			btnMedio.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			btnDificil.transform.localScale = new Vector3(1f,1f,1f);
			btnFacil.transform.Find("disabled").gameObject.SetActive(true);
			btnMedio.transform.Find("disabled").gameObject.SetActive(true);
			btnDificil.transform.Find("disabled").gameObject.SetActive(false);

			btnDificultad.transform.Find("ImagenFacil").gameObject.SetActive(false);
			btnDificultad.transform.Find("ImagenMedio").gameObject.SetActive(false);
			btnDificultad.transform.Find("ImagenDificil").gameObject.SetActive(true);

		}





	}


	public void closeDifficultyScreen(){
		// The logged name carries the current difficulty, for example "diff_2".
		diffultyScreen.SetActive(false);
		//write in analytic for to see estactically what like more
		sendAnalyticsMsg("diff_"+GameHelper.DIFICULTAD);
	}



	public void openDifficultyScreen(bool exitScreen){

		audioSrc.PlayOneShot (soundTouch);
		// exitScreen decides whether the same panel also shows the exit-game button.
		diffultyScreen.SetActive(true);
		if(exitScreen){
			btnExitGame.SetActive(true);
		}else{
			btnExitGame.SetActive(false);
		}

	}



	public void OnPointerDownParental(){
		// parentalTouch is static, so it is shared by every MainMenu instance.
		parentalTouch = true;
	}
	public void OnPointerUpParental(){

		// Releasing stops the fill in Update and empties it; the parental scene opens only after a
		// hold of parentalTimeToOpen seconds.
		parentalTouch = false;
		audioSrc.PlayOneShot (soundTouch);
		if (timeParentalTouch < parentalTimeToOpen) {
			timeParentalTouch = 0;
			parentalImage.fillAmount = 0;
			return;
		}
		sendAnalyticsMsg ("Kids_parentalScreen");
		SceneManager.LoadScene("ParentalScreen");

	}

	/// <summary>
	/// send msg to analytics
	/// </summary>
	public void sendAnalyticsMsg(string screenName){
		// Events are dropped while FIREBASE_READY is false. The event name is screenName, and the
		// level parameter carries screenName too.
		if(GameHelper.FIREBASE_READY){
			Firebase.Analytics.FirebaseAnalytics.LogEvent(screenName,Firebase.Analytics.FirebaseAnalytics.ParameterLevel,screenName);
		}
	}

	public void closeRateDialog(){
		rateDialog.SetActive(false);
	}

	public void openRateDialog(){
		rateDialog.SetActive(true);
	}

	public void openLinkRateAndClose(){
		// The dialog is hidden only after GameHelper.openLinkRate returns.
		GameHelper.openLinkRate ();
		closeRateDialog ();
	}

}
