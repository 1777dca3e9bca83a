/*
 * Registers number clips for three languages as resources, builds one level asset per dot layout,
 * and then builds the scene around Game12_Dots. The scene has a picture and outline sprite per
 * level, a board, a help button with a collider, and a line renderer. The level count comes from
 * the layout table, so adding a layout adds its asset, its resource name and its two sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game12_Dots()
    {
        string[] langs = { "en", "es", "pt" };
        // The keys run numeros/1..3/translate_tts.1..25, and language l uses langs[l - 1]; for
        // example, l = 2 with n = 7 stores clip number7_es.
        for (int l = 1; l <= 3; l++)
            for (int n = 1; n <= 25; n++) Host.SetResource("numeros/" + l + "/translate_tts." + n, Clip("number" + n + "_" + langs[l - 1]));
        // Each level's dots in touch order, x y pairs from the board's centre.
        int[][] levels = {
            new[] { 0, 300, 260, -150, -260, -150 },
            new[] { -250, 250, 250, 250, 250, -250, -250, -250 },
            new[] { 0, 350, 300, 100, 300, -300, -300, -300, -300, 100 } };
        for (int l = 0; l < levels.Length; l++)
        {
            GameObject level = Node("Level" + (l + 1));
            // Each dot takes two numbers, so level 1's six numbers make three dots, named "1" to
            // "3".
            for (int d = 0; d < levels[l].Length / 2; d++)
            {
                // Dot d reads the pair at 2d and 2d + 1; for example, level 2's dot 3 sits at
                // (250, -250).
                GameObject dot = Node("" + (d + 1), level.transform, levels[l][2 * d], levels[l][2 * d + 1], 80, 80);
                dot.AddComponent<RawImage>().texture = Texture("dot");
                dot.AddComponent<CircleCollider2D>().radius = 40;
            }
            // The level becomes an asset only once all its dots exist, and it is then registered
            // under LevelN.
            Host.MakeAsset(level);
            Host.SetResource("Level" + (l + 1), level);
        }
        Transform canvas = Canvas();
        Node("TouchScript").AddComponent<TouchScript>();
        GameObject go = Node("Game12_Dots", canvas);
        go.AddComponent<AudioSource>();
        Game12_Dots game = go.AddComponent<Game12_Dots>();
        game._imatges = Many(levels.Length, i => Sprite("picture" + (i + 1)));
        game._imatgesSordos = Many(levels.Length, i => Sprite("outline" + (i + 1)));
        game.soundComplete = Clip("complete");
        game.progress = ProgressBar(canvas, "Progress");
        game.board = Node("Board", canvas, 0, -40, 900, 900).transform;
        game.imatgeSordo = Node("Outline", game.board).AddComponent<Image>();
        game.imatge = Node("Picture", game.board).AddComponent<Image>();
        game.btnHelp = Node("Help", canvas, 800, 400, 150, 150);
        game.btnHelp.AddComponent<RawImage>().texture = Texture("help");
        BoxCollider2D help = game.btnHelp.AddComponent<BoxCollider2D>();
        help.size = new Vector2(150, 150);
        game.btnHelpCollider = help;
        game.lineRenderer = Node("Line").AddComponent<LineRenderer>();
        game.WinLayer = WinLayer(canvas);
        // Tapping btnHelp calls activeHelp; the argument is not used.
        Game.Wire("help", game.btnHelp, arg => game.activeHelp());
    }
}
