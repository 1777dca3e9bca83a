/*
 * Covers the memory card game, the shared win layer with its ads, and the piano. Cards lists each
 * card's face texture name in board order. Partner finds the other card with the same face.
 * MatchAll taps every pair once, calling back after each. The piano test plays notes by touch,
 * drag and a second finger, then switches the sounds mode.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PianoMemoryWinTests
{
    static string[] Cards()
    {
        Transform board = Play.Find("Canvas/Board").transform;
        // Faces come from each child's Interior/Imatge texture in child order, the order that "tap
        // card" numbers follow from 1.
        return Enumerable.Range(0, board.childCount).Select(i => board.GetChild(i).Find("Interior/Imatge").GetComponent<RawImage>().texture.name).ToArray();
    }

    /// <summary>
    /// First throws if a face has no second card.
    /// </summary>
    static int Partner(string[] cards, int i) { return Enumerable.Range(0, cards.Length).First(j => j != i && cards[j] == cards[i]); }

    [Fact]
    public void MemoryAfterAMissTheSecondCardStartsANewTurn()
    {
        Play.Start(difficulty: 3);
        Play.Run("tap game 2");
        string[] cards = Cards();
        // Difficulty 3 deals 28 cards: 14 faces, each exactly twice.
        Assert.Equal(28, cards.Length);
        Assert.All(cards.GroupBy(c => c), g => Assert.Equal(2, g.Count()));
        Assert.Equal(14, cards.Distinct().Count());
        int b = Enumerable.Range(1, 27).First(j => cards[j] != cards[0]);
        // Card 1 and a card with another face miss, and after 2 s the second card's lid animator
        // is in CerrarTapa. That card then opens the next turn, and pairing it with its partner is
        // a hit with no different-card message.
        Play.Run("tap card 1", "tap card " + (b + 1), "wait 2");
        Assert.Contains("[sound] miss", Play.Log);
        Assert.Equal("CerrarTapa", Play.Find("Canvas/Board").transform.GetChild(b).Find("Tapa").GetComponent<Animator>().state);
        Play.Clear();
        Play.Run("tap card " + (b + 1), "tap card " + (Partner(cards, b) + 1), "wait 1");
        Assert.DoesNotContain("toca una carta diferente", Play.Log);
        Assert.Contains("[sound] hit", Play.Log);
    }

    static void MatchAll(System.Action afterPair)
    {
        string[] cards = Cards();
        for (int i = 0; i < cards.Length; i++)
            if (Partner(cards, i) > i)
            {
                Play.Run("tap card " + (i + 1), "tap card " + (Partner(cards, i) + 1), "wait 1.2");
                afterPair();
            }
    }

    [Fact]
    public void WinLayerAfterAllPairsThenContinueAndExit()
    {
        Play.Start(language: 2);
        Play.Run("tap game 2");
        GameObject layer = Play.Find("Canvas/WinLayer");
        int found = 0;
        // The default board has 4 pairs. The win layer is hidden after pairs 1 to 3 and shown
        // right after the fourth.
        MatchAll(() => Assert.Equal(++found == 4, layer.activeSelf));
        Assert.Contains("[sound] win", Play.Log);
        // Language 2 gives the Spanish win texts.
        Assert.Equal("¡BIEN HECHO!", Play.Find("Canvas/WinLayer/TextWin").GetComponent<Text>().text);
        Assert.Equal("Continuar", Play.Find("Canvas/WinLayer/MenuExit/Continue").GetComponent<Text>().text);
        ParticleSystem particles = Play.Find("Canvas/WinLayer/Particles").GetComponent<ParticleSystem>();
        // Win particles start between 1.5 s and 1.9 s after the last pair and stop by 5.1 s. Then
        // the text hides and the exit menu shows.
        Play.Run("wait 1.5");
        Assert.False(particles.isPlaying);
        Play.Run("wait 0.4");
        Assert.True(particles.isPlaying);
        Assert.False(Play.Find("Canvas/WinLayer/MenuExit").activeSelf);
        Play.Run("wait 3.2");
        Assert.False(particles.isPlaying);
        Assert.False(Play.Find("Canvas/WinLayer/TextWin").activeSelf);
        Assert.True(Play.Find("Canvas/WinLayer/MenuExit").activeSelf);
        Play.Clear();
        // Continue shows the loaded interstitial without a new request and reloads the memory
        // scene with the win layer hidden and 8 cards again.
        Play.Run("tap continue");
        Assert.Contains("[ads] show interstitial", Play.Log);
        Assert.DoesNotContain("[ads] request", Play.Log);
        Assert.EndsWith("[scene] Game2_Memory", Play.Log.Trim());
        Assert.False(Play.Find("Canvas/WinLayer").activeSelf);
        Assert.Equal(8, Cards().Length);
        // A shown ad is spent, so the next call replaces it.
        Play.Clear();
        GameHelper.ShowIntestitial();
        Assert.Contains("[ads] destroy interstitial YOUR_AD_UNIT_ID\n[ads] request interstitial", Play.Log);
        Play.Clear();
        MatchAll(() => { });
        // The next win screen's request releases the ad loaded before it.
        Assert.Contains("[ads] destroy interstitial YOUR_AD_UNIT_ID\n[ads] request interstitial", Play.Log);
        // "wait 5.1" brings the exit menu back on the second win, and exit then loads the main
        // menu.
        Play.Run("wait 5.1", "tap exit");
        Assert.Contains("[scene] MainMenu", Play.Log);
    }

    static float Alpha(int key) { return Play.Find("Canvas/Key" + key).GetComponent<Image>().color.a; }

    [Fact]
    public void PianoKeysByTouchMoveAndTwoFingersAndItsControls()
    {
        Play.Start();
        // Both touches fall inside key 1, whose collider is 200 × 290, and do is played once. The
        // key dims to alpha 0.2, the screen shows picture_do, and both particle systems play in
        // colour (0, 1, 0.5).
        Play.Run("tap game 1", "touch 120 290", "touch 125 300");
        Assert.Equal(new Vector2(200, 290), Play.Find("Canvas/Key1").GetComponent<BoxCollider2D>().size);
        Assert.Single(Play.Log.Split('\n'), l => l == "[sound] note_do");
        Assert.Equal(0.2f, Alpha(1));
        GameObject pantalla = Play.Find("Canvas/Pantalla");
        Assert.Equal("picture_do", pantalla.GetComponent<Image>().sprite.name);
        ParticleSystem right = Play.Find("Canvas/ParticlesRight").GetComponent<ParticleSystem>();
        Assert.True(right.isPlaying && Play.Find("Canvas/ParticlesLeft").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(new Color(0, 1, 0.5f), right.startColor);
        // Dragging the first finger to key 2 plays re and relights key 1. A second finger, id 1,
        // plays mi on key 3, so keys 2 and 3 are dimmed. Releasing both restores alpha 1.
        Play.Run("move 330 290", "touch 540 290 1");
        Assert.Contains("[sound] note_re\n[sound] note_mi", Play.Log);
        Assert.Equal(new[] { 1, 0.2f, 0.2f }, new[] { Alpha(1), Alpha(2), Alpha(3) });
        Play.Run("release 330 290", "release 540 290 1");
        Assert.Equal(new[] { 1f, 1f }, new[] { Alpha(2), Alpha(3) });
        Play.Clear();
        // In mode 2, sound 4 logs the touch sound then piano_2_4. The picture screen is hidden,
        // the sound buttons use set 2 sprites, and Mode1 stays at alpha 1 while Mode2 is at
        // 80/255.
        Play.Run("tap mode 2", "tap sound 4");
        Assert.Equal("[sound] touch\n[sound] piano_2_4\n", Play.Log.Replace("\r", ""));
        Assert.False(pantalla.activeSelf);
        Assert.Equal("button_2_9", Play.Find("Canvas/Game1_PianoSounds/Sound9").GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { 1, 80 / 255f }, new[] { "Mode1", "Mode2" }.Select(m => Play.Find("Canvas/Game1_PianoSounds/" + m).GetComponent<Image>().color.a));
    }
}
