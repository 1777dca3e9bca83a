/*
 * Drives three minigames from the menu with scripted taps, touches and waits, and checks their
 * logged sounds, progress bars and win layers. The animals test finds, each round, the slot whose
 * texture matches the announced name. The cup test reads which cup shows the ball once the shuffle
 * ends. The dots test touches each dot of a level in child order. The last test launches the dots
 * game once per difficulty to check the help pulse.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnimalsCupDotsTests
{
    [Fact]
    public void AnimalsNamesTenThenWins()
    {
        Play.Start();
        Play.Run("tap game 8", "wait 0.02");
        Transform list = Play.Find("Canvas/Board/TouchList").transform;
        for (int round = 0; round < 10; round++)
        {
            string name = Play.Find("Canvas/Name").GetComponent<Text>().text.ToLower();
            // Whether the name was played as a sound clip or as a spoken name depends on whether
            // Canvas/Sound is shown, so the expected log prefix is chosen from that.
            Assert.Contains((Play.Find("Canvas/Sound").activeSelf ? "[sound] sound_" : "[sound] name_en_") + name, Play.Log);
            // Slots are named 1 to 10; Single fails the test if no slot, or more than one, shows
            // the announced animal.
            int slot = Enumerable.Range(0, 10).Single(i => list.Find("" + (i + 1) + "/animal").GetComponent<RawImage>().texture.name == "animal_" + name);
            Play.Clear();
            // Only in round 0, the neighbouring slot is tapped first, so exactly one miss is
            // logged; for slot index 9 this is (9+1)%10+1 = 1, wrapping to the first slot.
            if (round == 0) Play.Run("tap animal " + ((slot + 1) % 10 + 1));
            Play.Run("tap animal " + (slot + 1), "wait 2");
            Assert.Equal(round == 0, Play.Log.Contains("[sound] miss"));
            // The tenth hit logs complete instead of hit.
            Assert.Contains(round < 9 ? "[sound] hit" : "[sound] complete", Play.Log);
            Assert.False(list.Find("" + (slot + 1)).gameObject.activeSelf);
        }
        // The win layer is still hidden right after the last hit's 2 s wait and appears after
        // another 0.5 s.
        Assert.False(Play.Find("Canvas/WinLayer").activeSelf);
        Play.Run("wait 0.5");
        Assert.True(Play.Find("Canvas/WinLayer").activeSelf);
    }

    [Fact]
    public void CupHitsFillTheBarMissesTakeOff()
    {
        Play.Start();
        Play.Run("tap game 11");
        Image bar = Play.Find("Canvas/ProgressBar").GetComponent<Image>();
        // Expected bar after each round: a hit adds 0.4 and the round-1 miss takes 0.1 off, giving
        // 0.4, 0.3, 0.7, then 1.1, which the clamped fillAmount holds at 1.
        float[] fills = { 0.4f, 0.3f, 0.7f, 1f };
        for (int round = 0; round < 4; round++)
        {
            // Each round starts with 15 s of shuffling, in which five mix sounds are logged since
            // the last Clear, and the cups end at x -500, 0 and 500 in some order.
            Play.Run("wait 15");
            Assert.Equal(5, Regex.Matches(Play.Log, @"\[sound\] mix").Count);
            Assert.Equal(new[] { -500f, 0, 500 }, Enumerable.Range(0, 3).Select(i => ((RectTransform)Play.Find("Canvas/Cup" + i).transform).anchoredPosition.x).OrderBy(x => x));
            int ball = Enumerable.Range(0, 3).Single(i => Play.Find("Canvas/Cup" + i + "/Ball").activeSelf);
            Play.Clear();
            // Round 1 taps the next cup, (ball+1)%3, so a ball under cup 2 is answered with cup 0.
            Play.Run("tap cup " + (round == 1 ? (ball + 1) % 3 : ball));
            Assert.Contains(round == 1 ? "[sound] miss" : "[sound] hit", Play.Log);
            Assert.Equal(fills[round], bar.fillAmount, 3);
        }
        Play.Run("wait 2");
        Assert.True(Play.Find("Canvas/WinLayer").activeSelf);
    }

    [Fact]
    public void DotsJoinedInOrderDrawThreePicturesThenWin()
    {
        Play.Start();
        Play.Run("tap game 12");
        LineRenderer line = Play.Find("Line").GetComponent<LineRenderer>();
        Image bar = Play.Find("Canvas/Progress").GetComponent<Image>();
        for (int level = 1; level <= 3; level++)
        {
            // Each level is a clone named Level1(Clone), Level2(Clone) and so on, and its children
            // are the dots in the order they must be joined.
            Transform dots = Play.Find("Canvas/Board/Level" + level + "(Clone)").transform;
            for (int d = 0; d < dots.childCount; d++)
            {
                Vector3 at = dots.GetChild(d).position;
                Play.Clear();
                // Touching a dot's world position announces its number (number1_en for the first)
                // and shrinks the dot to scale 0.6.
                Play.Run($"touch {at.x} {at.y}");
                Assert.StartsWith($"[sound] number{d + 1}_en", Play.Log);
                Assert.Equal(0.6f, dots.GetChild(d).localScale.x);
                // The drag is checked only after the first dot of level 1: moving to screen point
                // (1300, 300) gives a two-point line ending near world (3.15, -2.22), and the move
                // alone announces no further number.
                if (level > 1 || d > 0) continue;
                Play.Run("move 1300 300");
                Assert.Equal(2, line.positionCount);
                Assert.Equal(3.15f, line.GetPosition(1).x, 2);
                Assert.Equal(-2.22f, line.GetPosition(1).y, 2);
                Assert.DoesNotContain("number2", Play.Log);
            }
            // Once every dot is joined the line closes into a loop, and the bar stands at 0.34 per
            // level, capped at 1: 0.34, 0.68, then min(1, 1.02) = 1.
            Assert.True(line.loop);
            Assert.Equal(System.Math.Min(1, 0.34f * level), bar.fillAmount, 3);
            // After 3 s the picture has faded in (alpha above 0.9), but the win layer or the next
            // level waits one more second.
            Play.Run("wait 3");
            Assert.True(Play.Find("Canvas/Board/Picture").GetComponent<Image>().color.a > 0.9f);
            Assert.False(Play.Find("Canvas/WinLayer").activeSelf);
            Play.Run("wait 1");
        }
        Assert.True(Play.Find("Canvas/WinLayer").activeSelf);
        // Finishing all three levels stores GAME12_DOTS = 1 in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("GAME12_DOTS"));
    }

    [Fact]
    public void DotsHelpPulsesTheNextDotByDifficulty()
    {
        foreach (int difficulty in new[] { 1, 2, 3 })
        {
            // Play.Start takes the difficulty, and the help button is shown only at difficulty 2.
            Play.Start(difficulty);
            Play.Run("tap game 12");
            GameObject help = Play.Find("Canvas/Help");
            RawImage dot = Play.Find("Canvas/Board/Level1(Clone)/1").GetComponent<RawImage>();
            Assert.Equal(difficulty == 2, help.activeSelf);
            // The first dot's red channel is sampled twice, 0.1 s apart. At difficulties 1 and 2
            // it changes, which is the pulse; at 3 it stays the same. The button ends hidden at
            // every level, and where it was never shown the tap is refused with "no help on
            // screen".
            Play.Run("tap help", "wait 0.1");
            float red = dot.color.r;
            Play.Run("wait 0.1");
            Assert.Equal(difficulty < 3, dot.color.r != red);
            Assert.False(help.activeSelf);
            Assert.Equal(difficulty != 2, Play.Log.Contains("! no help on screen"));
        }
    }
}
