/*
 * Builds the matching scene: two zones of three collider pieces, 57 picture sprites, three line
 * renderers, sounds, a progress bar and the win layer, all handed to Game9_Relacionar.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game9_Relacionar()
    {
        Transform canvas = Canvas();
        Node("TouchScript").AddComponent<TouchScript>();
        GameObject game = Node("Game", canvas);
        game.AddComponent<AudioSource>();
        Game9_Relacionar script = game.AddComponent<Game9_Relacionar>();
        script._zona_left = Zone("ZonaLeft", canvas, -500);
        script._zona_right = Zone("ZonaRight", canvas, 500);
        script._imatges = Many(57, i => Sprite("picture" + (i + 1)));
        Transform lines = Node("Lines").transform;
        // The three line renderers sit under one root object named Lines, outside the canvas.
        script.lineRenderer = Many(3, i => Node("Line" + (i + 1), lines).AddComponent<LineRenderer>());
        script.progress = ProgressBar(canvas, "Progress");
        script.soundTouch = Clip("touch");
        script.soundAcierto = Clip("hit");
        script.soundFallo = Clip("miss");
        script.soundComplete = Clip("complete");
        script.WinLayer = WinLayer(canvas);
    }

    /// <summary>
    /// Zone creates three pieces named 1 to 3 at y = 300, 0 and -300 inside a zone placed at (x,
    /// -40); each piece is 250 square with a collider of the same size.
    /// </summary>
    static Transform Zone(string name, Transform canvas, float x)
    {
        Transform zone = Node(name, canvas, x, -40).transform;
        for (int i = 0; i < 3; i++)
        {
            GameObject piece = Node("" + (i + 1), zone, 0, 300 - 300 * i, 250, 250);
            piece.AddComponent<Image>();
            piece.AddComponent<BoxCollider2D>().size = new Vector2(250, 250);
        }
        return zone;
    }
}
