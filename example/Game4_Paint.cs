/*
 * Builds the paint scene: a MobilePaint object, a Game4_Paint script, a save button, a hidden
 * "Saving..." layer and the win layer. It then wires the save control to onClickSave.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game4_Paint()
    {
        Transform canvas = Canvas();
        Node("MobilePaint").AddComponent<unitycoder_MobilePaint.MobilePaint>();
        Game4_Paint paint = Node("Game4_Paint", canvas).AddComponent<Game4_Paint>();
        RawImage save = Node("Save", canvas, 860, 440, 120, 120).AddComponent<RawImage>();
        save.texture = Texture("btn_save");
        paint.loadingLayout = Node("LoadingLayer", canvas);
        // The label is added before the layer is hidden, so it appears whenever the layer is
        // shown.
        Label("Text", paint.loadingLayout.transform, "Saving...");
        paint.loadingLayout.SetActive(false);
        WinLayer(canvas);
        // While the saving layer shows, it covers the screen and the save button under it.
        Game.Wire("save", arg => paint.loadingLayout.activeSelf ? null : save.gameObject, arg => paint.onClickSave());
    }
}
