/*
 * Builds a card prefab and the memory scene. The card has a lid with a Button and an Animator, and
 * an inside with an Animator and an image. The scene hands Game2_Memory the prefab, a board, 14
 * card textures, sounds and the win layer. The card control finds cards among the board's
 * children, so it only finds the cards placed there once the game runs.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game2_Memory()
    {
        Transform canvas = Canvas();
        // The card has no parent; it becomes an asset once its lid and inside are attached.
        GameObject card = Node("Carta", null, 0, 0, 100, 100);
        Node("Tapa", card.transform).AddComponent<Button>().gameObject.AddComponent<Animator>();
        GameObject inside = Node("Interior", card.transform);
        inside.AddComponent<Animator>();
        Node("Imatge", inside.transform).AddComponent<RawImage>();
        Host.MakeAsset(card);
        GameObject game = Node("Game2_Memory", canvas);
        game.AddComponent<AudioSource>();
        Game2_Memory memory = game.AddComponent<Game2_Memory>();
        memory.prefabCarta = card;
        memory.board = Node("Board", canvas, 0, -40, 1600, 900);
        memory.texturasCartas = Many(14, i => Texture("card_" + (i + 1)));
        memory.soundTouchCarta = Clip("touch_card");
        memory.soundAcierto = Clip("hit");
        memory.soundFallo = Clip("miss");
        memory.WinLayer = WinLayer(canvas);
        // card N: 1-based, in the board's order (rows from the first, each left to right); an open lid
        // offers nothing to tap.
        GameObject Lid(string arg)
        {
            Transform board = memory.board.transform;
            int n = Game.Arg(arg);
            // A number outside 1 to childCount gives null instead of an out-of-range child; for
            // example, with 28 cards, card 29 gives null.
            GameObject lid = n >= 1 && n <= board.childCount ? board.GetChild(n - 1).Find("Tapa").gameObject : null;
            return lid != null && lid.GetComponent<Animator>().state != "AbrirTapa" ? lid : null;
        }
        // The action calls Lid again and fires the lid Button's onClick, just as a tap on it
        // would.
        Game.Wire("card", Lid, arg => Lid(arg).GetComponent<Button>().onClick.Invoke());
    }
}
