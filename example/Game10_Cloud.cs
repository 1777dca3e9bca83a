/*
 * Builds the cloud game's scene and hands a Game10_Cloud script every object and asset it uses.
 * The scene has touch input, two sky backgrounds, six pipes with picture children, twelve clouds
 * with colliders, eight sets of six cloud sprites, sounds, a progress bar and the win layer. The
 * script only receives references here; none of its methods are called.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game10_Cloud()
    {
        Transform canvas = Canvas();
        Node("TouchScript").AddComponent<TouchScript>();
        GameObject game = Node("Game", canvas);
        game.AddComponent<AudioSource>();
        Game10_Cloud script = game.AddComponent<Game10_Cloud>();
        // Background i is placed at x = 1920 * i, so the two 1920-wide skies sit edge to edge, at
        // 0 and 1920.
        Transform[] backgrounds = Many(2, i => Node("Background" + (i + 1), canvas, 1920 * i, 0, 1920, 1080).transform);
        foreach (Transform background in backgrounds) background.gameObject.AddComponent<Image>().sprite = Sprite("sky");
        script.background1 = backgrounds[0];
        script.background2 = backgrounds[1];
        Transform pipes = Node("Pipes", canvas).transform;
        script.tuberies = Many(6, i =>
        {
            // Pipe i is placed at x = -750 + 300 * i, which gives -750, -450 and on up to 750: six
            // pipes 300 apart along y = -400.
            GameObject pipe = Node("Pipe" + (i + 1), pipes, -750 + 300 * i, -400, 200, 250);
            pipe.AddComponent<Image>().sprite = Sprite("pipe");
            pipe.AddComponent<BoxCollider2D>().size = new Vector2(200, 250);
            return pipe;
        });
        // This reads script.tuberies[i], so it must run after the pipes are assigned; each picture
        // sits 40 above the centre of its own pipe.
        script.tuberiesSprite = Many(6, i => Node("Picture", script.tuberies[i].transform, 0, 40, 120, 120).AddComponent<Image>().transform);
        // The clouds' parent has its origin at the screen's left edge, where the script wraps them.
        Transform clouds = Node("Clouds", canvas, -960, 0).transform;
        script.clouds = Many(12, i =>
        {
            // Cloud i is placed at x = 161 * i from the parent's origin, and y cycles through 400,
            // 250 and 100 by i % 3; for example, cloud 5 (i = 4) lands at (644, 250).
            GameObject cloud = Node("Cloud" + (i + 1), clouds, 161 * i, 400 - 150 * (i % 3), 200, 130);
            cloud.AddComponent<Image>();
            cloud.AddComponent<BoxCollider2D>().size = new Vector2(200, 130);
            return cloud.transform;
        });
        // Set(n) returns the six sprites cloudn_1 to cloudn_6 for one cloud set.
        Sprite[] Set(int n) => Many(6, k => Sprite("cloud" + n + "_" + (k + 1)));
        script.imgClouds1 = Set(1);
        script.imgClouds2 = Set(2);
        script.imgClouds3 = Set(3);
        script.imgClouds4 = Set(4);
        script.imgClouds5 = Set(5);
        script.imgClouds6 = Set(6);
        script.imgClouds7 = Set(7);
        script.imgClouds8 = Set(8);
        script.progress_bar = ProgressBar(canvas, "Progress");
        script.soundTouch = Clip("touch");
        script.soundAcierto = Clip("hit");
        script.soundFallo = Clip("miss");
        script.soundComplete = Clip("complete");
        script.WinLayer = WinLayer(canvas);
    }
}
