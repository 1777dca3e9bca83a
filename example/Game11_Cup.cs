/*
 * Builds the cup game: three cups, each with shadow, ball and cup images, plus sounds, a progress
 * bar, a screen-sized DontTouch overlay and the win layer. It then wires the "cup" control to the
 * script's onClickCup.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game11_Cup()
    {
        Transform canvas = Canvas();
        GameObject go = Node("Game11_Cup", canvas);
        go.AddComponent<AudioSource>();
        Game11_Cup game = go.AddComponent<Game11_Cup>();
        game.soundTouch = Clip("touch");
        game.soundAcierto = Clip("hit");
        game.soundFallo = Clip("miss");
        game.soundMove = Clip("cup_move");
        game.soundMix = Clip("mix");
        // `cup N` taps cups[N], the object named "CupN", wherever the shuffles have moved it.
        game.cups = Many(3, i =>
        {
            // Cup i is placed at x = -500 + 500 * i, which gives -500, 0 and 500; the names run
            // Cup0 to Cup2, counting from zero.
            GameObject cup = Node("Cup" + i, canvas, -500 + 500 * i, -100, 300, 400);
            Node("Sombra", cup.transform, 0, -180, 300, 60).AddComponent<Image>().sprite = Sprite("shadow");
            Node("Ball", cup.transform, 0, -120, 100, 100).AddComponent<Image>().sprite = Sprite("ball");
            Node("Cup", cup.transform, 0, 0, 300, 300).AddComponent<Image>().sprite = Sprite("cup");
            return cup;
        });
        game.progress_bar = ProgressBar(canvas, "ProgressBar");
        // The overlay's size is read from Screen when the scene is built.
        game.dontTouch = Node("DontTouch", canvas, 0, 0, Screen.width, Screen.height);
        game.WinLayer = WinLayer(canvas);
        // The overlay takes every tap while it is up.
        Game.Wire("cup", arg => Game.Nth(game.cups, Game.Arg(arg)), arg => { if (!game.dontTouch.activeSelf) game.onClickCup(Game.Arg(arg)); });
    }
}
