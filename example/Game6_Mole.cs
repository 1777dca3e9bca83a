/*
 * Builds the mole game: nine holes, each with three inactive looks (mole, hit mole, mole out),
 * plus sounds, a progress bar and the win layer. It wires "mole" taps to onClickTopo with a
 * zero-based index.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game6_Mole()
    {
        Transform canvas = Canvas();
        GameObject game = Node("Game6_Mole", canvas);
        game.AddComponent<AudioSource>();
        Game6_Mole mole = game.AddComponent<Game6_Mole>();
        mole.soundIsir = Clip("mole_up");
        mole.soundColp = Clip("mole_hit");
        mole.soundComplete = Clip("complete");
        mole.progress_bar = ProgressBar(canvas, "progress_bar");
        Transform holes = Node("Holes", canvas, 0, -60, 1200, 900).transform;
        mole.topos = Many(9, i =>
        {
            // Hole i is placed at (i % 3 * 400 - 400, 300 - i / 3 * 300); for example, i = 5 lands
            // at (400, 0).
            GameObject hole = Node("" + (i + 1), holes, i % 3 * 400 - 400, 300 - i / 3 * 300, 300, 250);
            hole.AddComponent<Image>().sprite = Sprite("hole");
            foreach (string part in new[] { "topo", "topotouch", "topofora" })
            {
                GameObject look = Node(part, hole.transform, 0, 0, 200, 200);
                // Each part maps to its sprite: topo to mole, topotouch to mole_hit, and topofora
                // to mole_out.
                look.AddComponent<Image>().sprite = Sprite(part == "topo" ? "mole" : part == "topotouch" ? "mole_hit" : "mole_out");
                look.SetActive(false);
            }
            return hole.transform;
        });
        mole.WinLayer = WinLayer(canvas);
        // mole N (1..9): the mole (topo) in the hole named N (script index N - 1), when it is up
        Game.Wire("mole", arg => holes.Find(Game.Arg(arg) + "/topo")?.gameObject, arg => mole.onClickTopo(Game.Arg(arg) - 1));
    }
}
