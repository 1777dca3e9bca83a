/*
 * Drives two minigames through scripted touch, move, release, wait and tap commands, then checks
 * the sound log and the scene objects. At turns a world position into the integer "x y" text that
 * those commands take. Pair and Drag build the touch-move-release sequences on top of At. The
 * first test follows the matching game through four levels to the win layer. The second drags each
 * cloud onto a pipe, first the wrong ones and then the right ones.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RelacionarCloudTests
{
    /// <summary>
    /// The int casts truncate toward zero, so (959.7, 540.2) becomes "959 540".
    /// </summary>
    static string At(Vector3 p) { return (int)p.x + " " + (int)p.y; }
    static string At(string path) { return At(Play.Find(path).transform.position); }

    // The line that a release drops is cleared on the next frame, so the next touch waits.
    static void Pair(string left, string right)
    {
        Play.Run("touch " + At("Canvas/ZonaLeft/" + left), "move " + At("Canvas/ZonaRight/" + right), "release " + At("Canvas/ZonaRight/" + right), "wait 0.1");
    }

    [Fact]
    public void RelacionarMatchesPairsOverFourLevelsThenWins()
    {
        Play.Start();
        // The first pair links left piece 1 to right piece 2, which is not a match, so a miss
        // sound is expected.
        Play.Run("tap game 9");
        Pair("1", "2");
        Assert.Contains("[sound] miss", Play.Log);
        // Moving on after a match to another piece is no miss.
        Play.Run("wait 1", "touch " + At("Canvas/ZonaLeft/1"), "move " + At("Canvas/ZonaRight/1"), "move " + At("Canvas/ZonaLeft/2"), "release 960 540", "wait 0.1");
        Assert.Equal(1, Play.Log.Split("[sound] hit").Length - 1);
        Assert.Equal(1, Play.Log.Split("[sound] miss").Length - 1);
        foreach (string piece in new[] { "Canvas/ZonaLeft/1", "Canvas/ZonaRight/1" })
        {
            // Both matched pieces are expected at alpha 150/255, checked to three decimals, with
            // their colliders off so they can no longer be touched.
            Assert.Equal(150 / 255f, Play.Find(piece).GetComponent<Image>().color.a, 3);
            Assert.False(Play.Find(piece).GetComponent<BoxCollider2D>().enabled);
        }
        LineRenderer line = Play.Find("Lines/Line1").GetComponent<LineRenderer>();
        // The drawn line keeps one end at positive x and the other at negative x, on z 0.
        Assert.True(line.GetPosition(0).x > 0 && line.GetPosition(1).x < 0 && line.GetPosition(0).z == 0);
        Play.Clear();
        // Both pieces in this pair were already matched and have disabled colliders, so no sound
        // should be logged.
        Pair("1", "1");
        Assert.DoesNotContain("[sound]", Play.Log);
        Pair("2", "2");
        Pair("3", "3");
        Assert.Contains("[sound] complete", Play.Log);
        // After the third match of the level, the test expects a progress fill of 0.26 and a
        // stored value of 2 under this key.
        Assert.Equal(0.26f, Play.Find("Canvas/Progress").GetComponent<Image>().fillAmount, 3);
        Assert.Equal(2, PlayerPrefs.GetInt("GAME9_RELACIONAR"));
        Play.Run("wait 3");
        // Three seconds after the level is complete, the same line is expected to move back to z
        // -10.
        Assert.Equal(-10, line.GetPosition(0).z);
        // The next level is expected to show these sprites on the left pieces.
        Assert.Equal("picture13 picture15 picture17", string.Join(" ", new[] { "1", "2", "3" }.Select(n => Play.Find("Canvas/ZonaLeft/" + n).GetComponent<Image>().sprite.name)));
        // Three more levels are cleared here, four in all, and then the win layer is expected.
        for (int level = 0; level < 3; level++)
        {
            Pair("1", "1"); Pair("2", "2"); Pair("3", "3");
            Play.Run("wait 3");
        }
        Assert.True(Play.Find("Canvas/WinLayer").activeSelf);
    }

    static string Drag(Transform cloud, string to)
    {
        // The touch lands on the centre of the cloud's collider bounds, so it hits the cloud
        // wherever the sprite is drawn.
        Play.Run("touch " + At(cloud.GetComponent<BoxCollider2D>().bounds.center), "move " + to, "release " + to);
        return cloud.name;
    }

    [Fact]
    public void CloudsDraggedOntoTheirPipesWin()
    {
        Play.Start(difficulty: 3);
        Play.Run("tap game 10", "wait 1");
        Transform[] clouds = Play.Find("Canvas/Game").GetComponent<Game10_Cloud>().clouds;
        Drag(clouds[0], "960 400");
        // A cloud dropped away from every pipe is expected to sit at local y -140.
        Assert.Equal(-140, clouds[0].localPosition.y);
        // The target is the pipe whose name differs from the cloud's name, so this drop should log
        // a miss.
        Drag(clouds[0], At(Play.Find("Canvas/Pipes/" + (clouds[0].name == "1" ? "2" : "1")).transform.position));
        Assert.Contains("[sound] miss", Play.Log);
        Play.Run("wait 0.6");
        // After 0.6 seconds, the missed cloud is expected back at local y 400.
        Assert.Equal(400, clouds[0].localPosition.y);
        foreach (Transform cloud in clouds)
        {
            Play.Run("wait 0.5");
            Drag(cloud, At("Canvas/Pipes/" + cloud.name));
            Assert.False(cloud.gameObject.activeSelf);
        }
        // Twelve hit sounds are expected over all the correct drops.
        Assert.Equal(12, Play.Log.Split("[sound] hit").Length - 1);
        Assert.Contains("[sound] complete", Play.Log);
        Play.Run("wait 2");
        Assert.True(Play.Find("Canvas/WinLayer").activeSelf);
    }
}
