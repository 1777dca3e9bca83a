/*
 * Checks the main menu through scripted taps: language choice and its persistence, the difficulty
 * screen, game launches, the rate dialog, the parental hold gate, the consent layer, links and
 * sharing, and how bad or unavailable commands are reported. State carried across Play.Restart
 * lives in PlayerPrefs, which several tests set directly before restarting to reach a branch.
 * Results are read from object activity, image alpha and fill, the active scene name and lines in
 * Play.Log.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// Reads activeSelf only, so a child counts as active even while a parent is hidden.
    /// </summary>
    static bool Active(string path) { return Play.Find(path).activeSelf; }

    [Fact]
    public void LanguagePlaysItsVoiceHighlightsItsFlagAndIsRestored()
    {
        Play.Start();
        // Language 2 plays the Spanish voice and stores LANGUAGE = 2. Its flag becomes opaque and
        // the other flags drop to alpha 80/255.
        Play.Run("tap lang 2");
        Assert.Contains("[sound] voice_spanish", Play.Log);
        Assert.Equal(1f, Play.Find("Canvas/Spanish").GetComponent<RawImage>().color.a);
        Assert.Equal(80 / 255f, Play.Find("Canvas/English").GetComponent<RawImage>().color.a, 3);
        Assert.Equal(2, PlayerPrefs.GetInt("LANGUAGE"));
        // After a restart the language comes back from PlayerPrefs into GameHelper.IDIOMA, and the
        // Rate and Share labels are in Spanish.
        Play.Restart();
        Assert.Equal(2, GameHelper.IDIOMA);
        Assert.Equal(1f, Play.Find("Canvas/Spanish").GetComponent<RawImage>().color.a);
        Assert.Equal("Puntuar", Play.Find("Canvas/Rate").GetComponent<Text>().text);
        Assert.Equal("Compartir", Play.Find("Canvas/Share").GetComponent<Text>().text);
    }

    [Fact]
    public void RateDialogTextsFollowTheSystemLanguage()
    {
        string lang = Environment.GetEnvironmentVariable("LANG");
        // LANG is changed only around Play.Start and is restored in finally, even if the start
        // throws. With es_ES the dialog's Yes reads Si and GameHelper.IDIOMA is 1.
        Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
        try
        {
            Play.Start();
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
        }
        Assert.Equal("Si", Play.Find("Canvas/RateDialog/Yes").GetComponent<Text>().text);
        Assert.Equal(1, GameHelper.IDIOMA);
    }

    [Fact]
    public void DifficultyMarksTheLevelAndClosesOnTheLevelInForce()
    {
        Play.Start();
        Play.Run("tap difficulty");
        Assert.True(Active("Canvas/DifficultyScreen"));
        // The exit panel inside the difficulty screen starts hidden.
        Assert.False(Active("Canvas/DifficultyScreen/ExitGame"));
        // The first tap on a level selects it. Its button scales to 1 while the others stay at
        // 0.9, its disabled overlay hides, the menu badge switches and DIFICULTAD is stored, but
        // the screen stays open.
        Play.Run("tap level 2");
        Assert.Equal(1f, Play.Find("Canvas/DifficultyScreen/Medium").transform.localScale.x);
        Assert.Equal(0.9f, Play.Find("Canvas/DifficultyScreen/Easy").transform.localScale.x);
        Assert.False(Active("Canvas/DifficultyScreen/Medium/disabled"));
        Assert.True(Active("Canvas/DifficultyScreen/Hard/disabled"));
        Assert.True(Active("Canvas/Difficulty/ImagenMedio"));
        Assert.False(Active("Canvas/Difficulty/ImagenFacil"));
        Assert.Equal(2, PlayerPrefs.GetInt("DIFICULTAD"));
        Assert.True(Active("Canvas/DifficultyScreen"));
        Play.Clear();
        // A second tap on the level already in force closes the screen and logs the diff_2
        // analytics event.
        Play.Run("tap level 2");
        Assert.False(Active("Canvas/DifficultyScreen"));
        Assert.Contains("[analytics] diff_2 level=diff_2", Play.Log);
        // Back then shows the ExitGame panel, which Active reports even though its parent screen
        // is closed.
        Play.Run("tap back");
        Assert.True(Active("Canvas/DifficultyScreen/ExitGame"));
    }

    [Theory]
    [InlineData(1, "Game1_Piano", 5)]
    [InlineData(3, "Game3_MazeTouch", 0)]
    [InlineData(7, "Game7_MazeAccel", 1)]
    public void LaunchLogsTheGameAndLoadsItsScene(int game, string scene, int control)
    {
        Play.Start();
        // GAME_CONTROL is set to 5 first, to see what each launch leaves in it: 5 after the piano,
        // 0 for the touch maze, 1 for the tilt maze.
        GameHelper.GAME_CONTROL = 5;
        Play.Run("tap game " + game);
        // A launch logs the touch sound, then an analytics event named after the scene, then the
        // scene load. Carriage returns are stripped so the check holds with either line ending.
        Assert.Contains("[sound] touch\n[analytics] " + scene + " level=" + scene + "\n[scene] " + scene, Play.Log.Replace("\r", ""));
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(control, GameHelper.GAME_CONTROL);
    }

    [Fact]
    public void RateDialogOpensOnAMultipleOfFifteen()
    {
        Play.Start();
        Assert.False(Active("Canvas/RateDialog"));
        // The dialog appears when the RATE_COUNT read at start is a multiple of 15 (15 and 30
        // here). Yes opens the game's market page. After a refusal at 30, the next restart does
        // not show it.
        PlayerPrefs.SetInt("RATE_COUNT", 15);
        Play.Restart();
        Play.Run("tap rate-yes");
        Assert.Contains("[url] " + GameHelper.URL_ANDROID_MARKET_GAME, Play.Log);
        Assert.False(Active("Canvas/RateDialog"));
        PlayerPrefs.SetInt("RATE_COUNT", 30);
        Play.Restart();
        Play.Run("tap rate-no");
        Assert.False(Active("Canvas/RateDialog"));
        Play.Restart();
        Assert.False(Active("Canvas/RateDialog"));
    }

    [Fact]
    public void ParentalGateOpensOnReleaseOnlyAfterAFullHold()
    {
        Play.Start();
        // Holding for 1.23 s fills the gate to about half. Releasing early empties it and stays in
        // the menu. A 2.4 s hold reaches 0.95–0.99 and still does not open; only a 2.5 s hold
        // opens ParentalScreen on release.
        Play.Run("tap parental", "wait 1.23");
        Image fill = Play.Find("Canvas/Parental").GetComponent<Image>();
        Assert.Equal(0.5f, fill.fillAmount, 2);
        Play.Run("tap parental-up", "wait 0.1");
        Assert.Equal(0, fill.fillAmount);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Play.Run("tap parental", "wait 2.4");
        Assert.InRange(fill.fillAmount, 0.95f, 0.99f);
        Play.Run("tap parental-up");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Play.Run("tap parental", "wait 2.5", "tap parental-up");
        Assert.Contains("[analytics] Kids_parentalScreen", Play.Log);
        Assert.Equal("ParentalScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ConsentIsAskedOnceAndARefusalAsksForNonPersonalisedAds()
    {
        Play.Start();
        Assert.False(Active("Canvas/GDPRLayer"));
        // GDPR_ACCEPTED = 2 makes the next start ask. Refusing stores 0, hides the layer and makes
        // later interstitial requests carry npa=1.
        PlayerPrefs.SetInt("GDPR_ACCEPTED", 2);
        Play.Restart();
        Assert.True(Active("Canvas/GDPRLayer"));
        Play.Run("tap gdpr-no");
        Assert.Equal(0, PlayerPrefs.GetInt("GDPR_ACCEPTED"));
        Assert.False(Active("Canvas/GDPRLayer"));
        GameHelper.RequestInterstitial();
        Assert.Contains("[ads] request interstitial YOUR_AD_UNIT_ID npa=1", Play.Log);
        // Reopening the layer and accepting stores 1 without initializing ads in this run.
        Play.Run("tap gdpr", "tap gdpr-yes");
        Assert.Equal(1, PlayerPrefs.GetInt("GDPR_ACCEPTED"));
        Assert.DoesNotContain("[ads] initialize", Play.Log);
    }

    [Fact]
    public void LinksOpenAndShareSendsTheIntent()
    {
        Play.Start();
        // Rate, more and a link each log a [url] line. Share starts an Android send intent with
        // the share title, the Play Store link as text, the subject and type text/plain.
        Play.Run("tap rate", "tap more", "tap link https://example.org/kids", "tap share");
        Assert.Contains("[url] " + GameHelper.URL_ANDROID_MARKET_GAME, Play.Log);
        Assert.Contains("[url] " + GameHelper.URL_ANDROID_MARKET_BRADEVAN, Play.Log);
        Assert.Contains("[url] https://example.org/kids", Play.Log);
        Assert.Contains("activity.startActivity(android.content.Intent() { setAction(\"android.content.Intent.ACTION_SEND\"); "
            + "putExtra(\"android.content.Intent.EXTRA_TITLE\", \"" + GameHelper.SHARE_title + "\"); "
            + "putExtra(\"android.content.Intent.EXTRA_TEXT\", \"" + GameHelper.URL_ANDROID_PLAYSTORE_GAME + "\"); "
            + "putExtra(\"android.content.Intent.EXTRA_SUBJECT\", \"" + GameHelper.SHARE_subject + "\"); setType(\"text/plain\") })", Play.Log);
    }

    [Fact]
    public void WrongCommandsSayWhatIsWrongAndTheLoopGoesOn()
    {
        Play.Start();
        // Each error is logged with a leading "!" and does not stop the run, so the later "tap
        // lang 3" still plays the Portuguese voice.
        Play.Run("jump", "tap nothing", "tap lang x", "tap lang 3");
        Assert.Contains("! unknown command 'jump'", Play.Log);
        Assert.Contains("! no control 'nothing' in MainMenu", Play.Log);
        Assert.Contains("! this control needs a number", Play.Log);
        Assert.Contains("[sound] voice_portuguese", Play.Log);
    }

    [Fact]
    public void ATapOnAButtonThatTheScreenDoesNotShowIsRefused()
    {
        Play.Start();
        // The menu has no game 13 button, so the first log line is its refusal, and then game 11
        // starts and its 15 s shuffle runs.
        Play.Run("tap game 13", "tap game 11", "wait 15");
        Assert.Equal("! no game 13 on screen", Play.Log.Split('\n')[0].Trim());
        Play.Clear();
        // The cup scene has no exit control and its cups are numbered 0 to 2, so both taps are
        // refused, the scene stays and the bar stays empty.
        Play.Run("tap exit", "tap cup 3");
        Assert.Equal("! no exit on screen\n! no cup 3 on screen\n", Play.Log.Replace("\r", ""));
        Assert.Equal("Game11_Cup", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Play.Find("Canvas/ProgressBar").GetComponent<Image>().fillAmount);
    }
}
