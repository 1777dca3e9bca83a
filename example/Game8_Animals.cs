/*
 * Builds the animals scene. It reads Game8_Animals' private names table by reflection and uses it
 * to name 51 textures and four sets of 51 sounds. It then creates a board of ten slots, a name
 * label and a speaker button, and wires taps on them to the script's three click methods.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game8_Animals()
    {
        Transform canvas = Canvas();
        GameObject go = Node("Game8_Animals", canvas);
        go.AddComponent<AudioSource>();
        Game8_Animals game = go.AddComponent<Game8_Animals>();
        // The script's own table of names (en, es, pt) names the placeholders.
        string[,] names = (string[,])typeof(Game8_Animals).GetField("_animals_names", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        // Textures, animal sounds and the English names all use row 0; each of the 51 indexes must
        // exist in every row used.
        game._animals_texture = Many(51, i => Texture("animal_" + names[0, i]));
        game._animals_sound = Many(51, i => Clip("sound_" + names[0, i]));
        game._animals_sound_en = Many(51, i => Clip("name_en_" + names[0, i]));
        game._animals_sound_es = Many(51, i => Clip("name_es_" + names[1, i]));
        game._animals_sound_pt = Many(51, i => Clip("name_pt_" + names[2, i]));
        game.soundAcierto = Clip("hit");
        game.soundFallo = Clip("miss");
        game.soundComplete = Clip("complete");
        game.board = Node("Board", canvas, 0, -100, 1400, 700);
        game.touch_list = Node("TouchList", game.board.transform);
        for (int i = 0; i < 10; i++)
            Node("animal", Node("" + (i + 1), game.touch_list.transform, -560 + 280 * (i % 5), 160 - 320 * (i / 5), 250, 250).transform).AddComponent<RawImage>();
        game.element_text = Label("Name", canvas);
        game.element_text.transform.localPosition = new Vector3(0, 420, 0);
        game.element_sound = Node("Sound", canvas, 300, 420);
        game.element_sound.AddComponent<RawImage>().texture = Texture("speaker");
        game.WinLayer = WinLayer(canvas);
        // animal N (1..10): the slot named N, which onClickElement takes as index N - 1
        Game.Wire("animal", arg => Slot(game.touch_list.transform, arg), arg => game.onClickElement(Game.Arg(arg) - 1));
        // The name and sound controls tap the label and the speaker; their argument is not used.
        Game.Wire("name", game.element_text.gameObject, arg => game.onClickPlayName());
        Game.Wire("sound", game.element_sound, arg => game.onClickPlaySound());
    }
}
