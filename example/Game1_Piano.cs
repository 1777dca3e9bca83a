/*
 * Builds the piano scene. It first registers two sets of nine clips as piano/m/n resources. It
 * then creates nine keys, each with its own Game1_Piano and AudioSource and a hidden note picture,
 * all sharing one screen image and two particle systems. A separate Game1_PianoSounds object holds
 * the sound and mode buttons and their two sprite sets; only those buttons get controls.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Game1_Piano()
    {
        Transform canvas = Canvas();
        for (int m = 1; m <= 2; m++)
            for (int n = 1; n <= 9; n++) Host.SetResource("piano/" + m + "/" + n, Clip("piano_" + m + "_" + n));
        Node("TouchScript").AddComponent<TouchScript>();
        Image pantalla = Node("Pantalla", canvas, 0, 250, 400, 300).AddComponent<Image>();
        ParticleSystem left = Node("ParticlesLeft", canvas, -400, 250).AddComponent<ParticleSystem>();
        ParticleSystem right = Node("ParticlesRight", canvas, 400, 250).AddComponent<ParticleSystem>();
        string[] notes = { "do", "re", "mi", "fa", "sol", "la", "si", "do2", "re2" };
        for (int i = 0; i < 9; i++)
        {
            // Key i is placed at x = (i - 4) * 210, which runs from -840 to 840, so key 5 sits at
            // the centre.
            GameObject key = Node("Key" + (i + 1), canvas, (i - 4) * 210, -250, 200, 500);
            key.AddComponent<BoxCollider2D>();
            key.AddComponent<Image>().sprite = Sprite("key_" + notes[i]);
            key.AddComponent<AudioSource>();
            Game1_Piano piano = key.AddComponent<Game1_Piano>();
            // numTecla is one-based and runs from 1 to 9.
            piano.numTecla = i + 1;
            piano.teclaSound = Clip("note_" + notes[i]);
            piano.partycleLeft = left;
            piano.partycleRight = right;
            // The colour moves from (0, 1, 0.5) for the first key to (1, 0, 0.5) for the ninth in
            // eighths; for example, key 5 gets (0.5, 0.5, 0.5).
            piano.color = new Color(i / 8f, 1 - i / 8f, 0.5f);
            piano.nota = Node("Nota", key.transform);
            piano.nota.AddComponent<SpriteRenderer>().sprite = Sprite("picture_" + notes[i]);
            piano.nota.SetActive(false);
            piano.pantalla = pantalla.gameObject;
        }
        GameObject menu = Node("Game1_PianoSounds", canvas);
        menu.AddComponent<AudioSource>();
        Game1_PianoSounds sounds = menu.AddComponent<Game1_PianoSounds>();
        sounds.images1 = Many(9, i => Sprite("button_1_" + (i + 1)));
        sounds.images2 = Many(9, i => Sprite("button_2_" + (i + 1)));
        // The nine sound buttons sit 120 apart, from x = -480 to 480, at y = 480.
        sounds.soundButtons = Many(9, i => Node("Sound" + (i + 1), menu.transform, (i - 4) * 120, 480).AddComponent<Image>());
        sounds.modeButtons = Many(2, i => Node("Mode" + (i + 1), menu.transform, 800, 420 - i * 120).AddComponent<Image>());
        sounds.pantalla = pantalla.gameObject;
        sounds.soundTouch = Clip("touch");
        // The layer itself is not kept; only its continue, exit and home controls are needed.
        WinLayer(canvas);
        // sound N (1..9) plays clip N of the mode; mode N is 1 or 2
        Game.Wire("sound", arg => Game.Nth(Many(sounds.soundButtons.Length, i => sounds.soundButtons[i].gameObject), Game.Arg(arg) - 1), arg => sounds.playSound(Game.Arg(arg) - 1));
        Game.Wire("mode", arg => Game.Nth(Many(sounds.modeButtons.Length, i => sounds.modeButtons[i].gameObject), Game.Arg(arg) - 1), arg => sounds.changeMode(Game.Arg(arg)));
    }
}
