/*
 * Builds the shapes scene for Game5_Shapes: 44 silhouette sprites with 44 matching shape sprites,
 * four sounds, two stacked images for the selected shape, and nine numbered slots. It then wires
 * "shape" taps to onClickElement.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game5_Shapes()
    {
        Transform canvas = Canvas();
        GameObject game = Node("Game5_Shapes", canvas);
        game.AddComponent<AudioSource>();
        Game5_Shapes shapes = game.AddComponent<Game5_Shapes>();
        shapes._elements_texture = Many(44, i => Sprite("shape" + (i + 1) + "_silhouette"));
        shapes._elements_sprite = Many(44, i => Sprite("shape" + (i + 1)));
        shapes.soundAcierto = Clip("shape_hit");
        shapes.soundFallo = Clip("shape_miss");
        shapes.soundComplete = Clip("complete");
        shapes.soundSalir = Clip("shape_in");
        shapes.selectedElementBack = Node("selectedElementBack", canvas, -500, 0, 400, 400);
        shapes.selectedElementBack.AddComponent<Image>();
        shapes.selectedElement = Node("selectedElement", canvas, -500, 0, 400, 400);
        // A fillAmount of 0 starts the selected image empty, on top of its back image.
        shapes.selectedElement.AddComponent<Image>().fillAmount = 0;
        shapes.touch_list = Node("touch_list", canvas, 400, 0, 900, 900);
        // Slot i is placed at (i % 3 * 300 - 300, 300 - i / 3 * 300), a 3 by 3 grid; for example,
        // i = 4 lands at (0, 0) and i = 8 at (300, -300).
        for (int i = 0; i < 9; i++) Node("" + (i + 1), shapes.touch_list.transform, i % 3 * 300 - 300, 300 - i / 3 * 300, 250, 250).AddComponent<Image>();
        shapes.WinLayer = WinLayer(canvas);
        // shape N (1..9): the slot named N, which the script takes as index N - 1
        Game.Wire("shape", arg => Slot(shapes.touch_list.transform, arg), arg => shapes.onClickElement(Game.Arg(arg) - 1));
    }

    /// <summary>The button named by the control's number under parent, or null.</summary>
    static GameObject Slot(Transform parent, string arg)
    {
        // The lookup goes by child name; when no child has that name, the ?. returns null instead
        // of throwing.
        return parent.Find("" + Game.Arg(arg))?.gameObject;
    }
}
