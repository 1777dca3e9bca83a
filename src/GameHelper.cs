/*
 * Keeps settings shared by the game scenes as static fields, such as the language number IDIOMA
 * that the game scripts read. It also handles the menu's common actions: translated button labels,
 * consent for ad personalization, store and share links, and interstitial ads through Google
 * Mobile Ads. Consent is kept in PlayerPrefs under "GDPR_ACCEPTED" and read back into the static
 * flag whenever an ad is requested. RandomizeArray is the shuffle the game scripts use to lay out
 * their boards.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds.Api;


public class GameHelper : MonoBehaviour {

	public static int GAME_CONTROL = 0;
    /// <summary>
    /// Language number: 1 English, 2 Spanish, 3 Portuguese, matching the row order of the name
    /// table in Game8_Animals.
    /// </summary>
    public static int IDIOMA = 1;
    public static int DIFICULTAD = 1;//actualmente no se usa
    public static bool GDPR_ACCEPTED = true;
    public static bool FIRST_TIME = true;
    public static bool FIREBASE_READY = false;

    public static string URL_ANDROID_MARKET_BRADEVAN = "market://search?q=pub:bradeVan";
    public static string URL_ANDROID_MARKET_GAME = "market://details?id=com.bradevan.gamekidsfree";
    public static string URL_ANDROID_PLAYSTORE_GAME = "https://play.google.com/store/apps/details?id=com.bradevan.gamekidsfree";

    public static string SHARE_title = "GameKids";
    public static string SHARE_subject = "bradeVan games";

    public Text txtRate;
    public Text txtMoreGames;
    public Text txtShare;

    private static InterstitialAd interstitial;
    public static RewardBasedVideoAd rewardBasedVideo;

    public GameObject GDPRLayer;

    // Use this for initialization
    void Start () {
        
        // Only Spanish and Portuguese need replacing; any other value keeps the texts already on
        // the labels.
        if (IDIOMA == 2)
        {
            txtRate.text = "Puntuar";
            txtMoreGames.text = "Más juegos";
            txtShare.text = "Compartir";
        }
        else if (IDIOMA == 3)
        {
            txtRate.text = "Avalie";
            txtMoreGames.text = "Mais jogos";
            txtShare.text = "Compartilhar";
        }


        // Stored values are 1 for accepted and 0 for refused. The default 2 means no choice is
        // saved yet; it is treated as accepted while the dialog opens to ask. Any other value
        // counts as refused.
        int storedConsent = PlayerPrefs.GetInt("GDPR_ACCEPTED", 2);
        if (storedConsent == 1)
        {
            GameHelper.GDPR_ACCEPTED = true;
        }
        else if (storedConsent == 2)
        {
            GameHelper.GDPR_ACCEPTED = true;
            GDPRLayer.SetActive(true);
        }
        else
        {
            GameHelper.GDPR_ACCEPTED = false;
        }
        print("GDPR_ACCEPTED " +storedConsent);
        print("BOOL GDPR_ACCEPTED " + GDPR_ACCEPTED);

    }

    public static void openLinkRate() {
			string openURL = URL_ANDROID_MARKET_GAME;
				Application.OpenURL (openURL);
    }

    public void openLinkBradevan() {
        string openURL = URL_ANDROID_MARKET_BRADEVAN;
        Application.OpenURL(openURL);
    }

    public void openLink(string socialLink) {
		Application.OpenURL (socialLink);
    }

    public void openRate() {
        openLinkRate();
    }

    public static void RequestInterstitial() {
        
        // Consent is reread because this static method can be called without any GameHelper's
        // Start having run. Unlike Start, an unanswered choice opens no dialog here.
        int storedConsent = PlayerPrefs.GetInt("GDPR_ACCEPTED", 2);
        if (storedConsent == 1)
        {
            GameHelper.GDPR_ACCEPTED = true;
        }
        else if (storedConsent == 2)
        {
            GameHelper.GDPR_ACCEPTED = true;
            
        }
        else
        {
            GameHelper.GDPR_ACCEPTED = false;
        }

        print("*** RequestInterstitial");
        string adUnitId = "YOUR_AD_UNIT_ID";
        // The ad that this one replaces is released first.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);
        // Both requests register the same test devices. The one used when consent is refused adds
        // the extra "npa" = "1", which asks for non-personalized ads.
        AdRequest request = new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)             // Simulator.
                .AddTestDevice("TEST_DEVICE_ID_1")
                .AddTestDevice("TEST_DEVICE_ID_2")
                .Build();

        if (!GDPR_ACCEPTED)
        {
            request = new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)             // Simulator.
            .AddTestDevice("TEST_DEVICE_ID_1")
            .AddTestDevice("TEST_DEVICE_ID_2")
            .AddExtra("npa", "1")
            .Build();

            print("----> .AddExtra(npa, 1)");
        }

        interstitial.LoadAd(request);
    }

    public static void ShowIntestitial() {
        print("*** ShowIntestitial");
        // The first call only starts a load. Later calls show the ad if it is ready, or else load
        // a new one; a shown ad stays until the next request (the next win screen) replaces it.
        if (interstitial == null)
        {
            RequestInterstitial();
            return;
        }
            

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            return;
        }

        RequestInterstitial();
    }


    public void openGDPRdialog()
    {
        GDPRLayer.SetActive(true);
    }

    public void closeGDPRdialog(bool acepta)
    {
        // The choice is saved as 1 or 0, so later Start calls no longer reopen the dialog.
        if (acepta) {
            GameHelper.GDPR_ACCEPTED = true;
            PlayerPrefs.SetInt("GDPR_ACCEPTED", 1);
        } else
        { 
            GameHelper.GDPR_ACCEPTED = false;
            PlayerPrefs.SetInt("GDPR_ACCEPTED", 0);
        }

        GDPRLayer.SetActive(false);
    }

    

    public void shareGame()
    {
        // Android intents exist only on a device, so nothing happens in the editor.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            // Builds a plain-text ACTION_SEND intent carrying the title, store link and subject,
            // and starts it from the Unity player's current activity so another app can handle the
            // share.
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), SHARE_title);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), URL_ANDROID_PLAYSTORE_GAME);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), SHARE_subject);
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }



    /*
     * Randomize array
     */
    public static void RandomizeArray<T>(T[] array)
    {
        // Each position s takes a random element from s to the end. UnityEngine.Random.Range with
        // ints excludes the maximum, so r runs from s to t - 1 and an element may stay in place.
        // For length 3: s = 0 picks from 0..2, s = 1 from 1..2, and s = 2 only from 2. Empty
        // arrays are left unchanged.
        for (int t = array.Length, s = 0; s < t; s++)
        {
            int r = Random.Range(s, t);
            T tmp = array[s];
            array[s] = array[r];
            array[r] = tmp;
        }
    }

    /*
        Fischer-Yates shuffle. 
        Necessita una seed per funcionar 
    */
    public static T[] Shuffle<T>(T[] array, System.Random rg)
    {
        // Uses the same swap scheme with the caller's System.Random, so a generator with a fixed
        // seed repeats the same order. The last position is skipped because it could only swap
        // with itself. The input array itself is rearranged and returned.
        for (int i = 0; i < array.Length - 1; i++)
        {
            int randomIndex = rg.Next(i, array.Length);
            T tmp = array[randomIndex];
            array[randomIndex] = array[i];
            array[i] = tmp;
        }

        return array;
    }
}
