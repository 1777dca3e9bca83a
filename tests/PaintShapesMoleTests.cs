/*
 * Covers the paint, shapes and whack-a-mole games. The paint test draws a stroke and saves it. It
 * reads the file path from the log and checks the file, the painted pixels, the media-scan
 * broadcast and the loading layer, then takes the next file names to force a failed save. The
 * shapes test matches each selected shape against the silhouette slots. The mole test polls for a
 * risen mole, checks the bar rising on hits and draining in steps, and checks that spawning stops
 * after the win.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PaintShapesMoleTests
{
    static Image Img(string path) { return Play.Find("Canvas/" + path).GetComponent<Image>(); }

    [Fact]
    public void PaintedStrokeIsSavedAsAPngIntoTheGalleryOnceAndSaysOk()
    {
        Play.Start();
        Play.Run("tap game 4", "touch 400 300", "move 600 300", "move 800 500", "release 800 500");
        // The save action is called twice directly through the control table. A later tap is
        // refused because save is no longer on screen, and only one broadcast is logged.
        Game.Controls["save"].act(null);
        Game.Controls["save"].act(null);
        Play.Run("tap save", "wait 0.02");
        Assert.Contains("! no save on screen", Play.Log);
        string file = Regex.Match(Play.Log, "path_final: (.*)").Groups[1].Value;
        // The file name carries the save time to the second.
        Assert.Matches(@"/picture_\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.png$", file);
        byte[] png = File.ReadAllBytes(file);
        File.Delete(file);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        // Pixels are indexed y × Screen.width + x. The stroke through (400,300), (600,300) and
        // (800,500) must be painted at its points and at the midpoints (500,300) and (700,400),
        // and stay white elsewhere.
        Color32[] saved = unitycoder_MobilePaint.PaintManager.mobilePaint.GetScreenshot(0).GetPixels32();
        Color32 brush = saved[300 * Screen.width + 400];
        Assert.NotEqual((Color32)Color.white, brush);
        foreach (var (x, y) in new[] { (800, 500), (700, 400), (500, 300) }) Assert.Equal(brush, saved[y * Screen.width + x]);
        foreach (var (x, y) in new[] { (400, 700), (700, 300), (1000, 500) }) Assert.Equal((Color32)Color.white, saved[y * Screen.width + x]);
        Assert.Single(Regex.Matches(Play.Log, "sendBroadcast"));
        Assert.Contains("[android] activity.sendBroadcast(android.content.Intent(\"android.intent.action.MEDIA_SCANNER_SCAN_FILE\", android.net.Uri(\"file://" + file + "\")))", Play.Log);
        Assert.Equal("Ok!", Play.Find("Canvas/LoadingLayer/Text").GetComponent<Text>().text);
        // The loading layer shows Ok! and hides between 1.4 s and 1.6 s after the save.
        Play.Run("wait 1.4");
        Assert.True(Play.Find("Canvas/LoadingLayer").activeSelf);
        Play.Run("wait 0.2");
        Assert.False(Play.Find("Canvas/LoadingLayer").activeSelf);
        // A save whose picture name is taken fails, hides the loading layer, and the next save works.
        string[] taken = Enumerable.Range(0, 3).Select(s => Path.GetDirectoryName(file) + "/picture_" + System.DateTime.Now.AddSeconds(s).ToString("yyyy-MM-dd_HH-mm-ss") + ".png").ToArray();
        foreach (string name in taken) File.WriteAllBytes(name, new byte[0]);
        Play.Clear();
        Play.Run("tap save", "wait 0.02");
        foreach (string name in taken.Append(Regex.Match(Play.Log, "picturePath: (.*)").Groups[1].Value)) File.Delete(name);
        // The failure is logged as an IOException and hides the loading layer. The next save
        // succeeds, with one broadcast since the Clear.
        Assert.Contains("[error] IOException", Play.Log);
        Assert.False(Play.Find("Canvas/LoadingLayer").activeSelf);
        Play.Run("tap save", "wait 0.02");
        File.Delete(Regex.Matches(Play.Log, "path_final: (.*)").Last().Groups[1].Value);
        Assert.Single(Regex.Matches(Play.Log, "sendBroadcast"));
    }

    [Fact]
    public void ShapesMissWobblesHitGrowsAndNineHitsWin()
    {
        Play.Start();
        Play.Run("tap game 5", "wait 1");
        for (int round = 0; round < 9; round++)
        {
            string shape = Img("selectedElement").sprite.name + "_silhouette";
            // Slots are 1 to 9, and the match is the slot whose sprite is the selected shape's
            // name plus _silhouette.
            int slot = Enumerable.Range(1, 9).First(n => Img("touch_list/" + n).sprite.name == shape);
            if (round == 0)
            {
                // The wrong slot is the next one, slot%9+1, wrapping 9 to 1. A miss tilts it, and
                // it is upright again within a second.
                Transform wrong = Play.Find("Canvas/touch_list/" + (slot % 9 + 1)).transform;
                Play.Run("tap shape " + wrong.name, "wait 0.1");
                Assert.Contains("[sound] shape_miss", Play.Log);
                Assert.NotEqual(0, wrong.rotation.z, 2);
                Play.Run("wait 1");
                Assert.Equal(Quaternion.identity, wrong.rotation);
            }
            Play.Clear();
            Play.Run("tap shape " + slot, "wait 0.5");
            // A hit grows the slot to about 1.5 within 0.5 s. After 2.6 s more, the log starts
            // with shape_hit and shape_in, or on the ninth round with YOU WIN and complete, and
            // the slot is hidden.
            Assert.InRange(Play.Find("Canvas/touch_list/" + slot).transform.localScale.x, 1.45f, 1.5f);
            Play.Run("wait 2.6");
            Assert.StartsWith(round < 8 ? "[sound] shape_hit\n[sound] shape_in\n" : "YOU WIN\n[sound] complete\n", Play.Log);
            Assert.False(Play.Find("Canvas/touch_list/" + slot).activeSelf);
            Play.Run("wait 1");
        }
        Assert.True(Play.Find("Canvas/WinLayer").activeSelf);
    }

    static int RisenMole()
    {
        // Checks before each 0.02 s wait, for up to 200 frames (4 s), for a hole whose topo child
        // is shown and returns its number 1 to 9; throws if none rises.
        for (int frame = 0; frame < 200; frame++, Play.Run("wait 0.02"))
            for (int n = 1; n <= 9; n++)
                if (Play.Find("Canvas/Holes/" + n + "/topo").activeSelf) return n;
        throw new System.Exception("no mole rose");
    }

    [Fact]
    public void MoleHitsFillTheBarMissesDrainItAndAFullBarWins()
    {
        Play.Start(difficulty: 2);
        Play.Run("tap game 6");
        Image bar = Img("progress_bar");
        Assert.Equal(0, bar.fillAmount);
        int n = RisenMole();
        Play.Run("tap mole " + n);
        Assert.Contains("[sound] mole_hit", Play.Log);
        Assert.True(Play.Find("Canvas/Holes/" + n + "/topotouch").activeSelf);
        // At difficulty 2 a hit adds 0.07 to the empty bar.
        Assert.Equal(0.07f, bar.fillAmount, 3);
        bar.fillAmount = 0.5f;
        Play.Run("wait 5");
        // Starting from 0.5, the loss over 5 s must be a whole, nonzero number of 0.1 steps; for
        // example, ending at 0.2 is 3 steps.
        float lost = (0.5f - bar.fillAmount) / 0.1f;
        Assert.True(lost >= 1 && System.Math.Abs(lost - System.MathF.Round(lost)) < 0.01f, "lost " + lost);
        // From 0.95 one hit gives 1.02, held at 1, which wins.
        bar.fillAmount = 0.95f;
        n = RisenMole();
        Play.Clear();
        Play.Run("tap mole " + n, "wait 2");
        Assert.Contains("[sound] mole_hit\n[sound] complete\n", Play.Log);
        Assert.True(Play.Find("Canvas/WinLayer").activeSelf);
        Play.Clear();
        Play.Run("wait 3");
        // For 3 s after the win no mole rises.
        Assert.DoesNotContain("mole_up", Play.Log);
        // With a mole in each of the nine holes, the next spawn is skipped instead of searching on.
        for (int hole = 1; hole <= 9; hole++) Play.Find("Canvas/Holes/" + hole + "/topofora").SetActive(true);
        // The 2.1 s wait runs on a task with a 10 s limit, so a spawn that keeps searching fails
        // the test instead of hanging it.
        Assert.True(System.Threading.Tasks.Task.Run(() => Play.Run("wait 2.1")).Wait(10000), "loadTopo found no free hole and went on searching");
    }
}
