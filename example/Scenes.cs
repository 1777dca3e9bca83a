// The scenes, built in code as Unity would build them from the scene files: each object with its
// components and the fields that the scripts use, blank placeholder art and sounds named for what
// they stand for, and the controls that each scene wires to its buttons.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] names = {
        "MainMenu", "ParentalScreen", "Game1_Piano", "Game2_Memory", "Game3_MazeTouch", "Game4_Paint", "Game5_Shapes",
        "Game6_Mole", "Game7_MazeAccel", "Game8_Animals", "Game9_Relacionar", "Game10_Cloud", "Game11_Cup", "Game12_Dots"
    };

    /// <summary>Each scene is built by the method of this class that has its name.</summary>
    public static void Register()
    {
        foreach (string name in names)
        {
            MethodInfo build = typeof(Scenes).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic);
            if (build == null) continue;
            Host.RegisterScene(name, () =>
            {
                Game.Controls.Clear();
                build.Invoke(null, null);
            });
        }
    }

    /// <summary>ParentalScreen has no scripts of this code: an empty scene.</summary>
    static void ParentalScreen() { }

    public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    public static Sprite Sprite(string name) { return new Sprite { name = name }; }
    public static Texture Texture(string name) { return new Texture { name = name }; }

    public static T[] Many<T>(int count, Func<int, T> make)
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++) items[i] = make(i);
        return items;
    }

    /// <summary>An object under parent (or a root), placed by its center in the parent's space.</summary>
    public static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0, float width = 0, float height = 0)
    {
        GameObject go = new GameObject(name);
        RectTransform rect = (RectTransform)go.transform;
        if (parent != null) rect.SetParent(parent);
        rect.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(width, height);
        return go;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A game's progress bar at the top of the screen, empty.</summary>
    public static Image ProgressBar(Transform canvas, string name)
    {
        Image bar = Node(name, canvas, 0, 480, 800, 50).AddComponent<Image>();
        bar.sprite = Sprite("progress_bar");
        bar.fillAmount = 0;
        return bar;
    }

    /// <summary>The overlay canvas, a screen-sized root centred on the screen, and the main camera.</summary>
    public static Transform Canvas()
    {
        Node("Main Camera", null, 0, 0).AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
        return Node("Canvas", null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height).transform;
    }

    static void MainMenu()
    {
        Transform canvas = Canvas();
        GameObject menu = Node("MainMenu", canvas);
        menu.AddComponent<AudioSource>();
        MainMenu mainMenu = menu.AddComponent<MainMenu>();
        GameHelper helper = menu.AddComponent<GameHelper>();
        mainMenu.soundTouch = Clip("touch");
        mainMenu.arraySoundIdiomes = new[] { Clip("voice_english"), Clip("voice_spanish"), Clip("voice_portuguese") };
        mainMenu.btnUsa = Node("English", canvas, -200, 400).AddComponent<RawImage>();
        mainMenu.btnEs = Node("Spanish", canvas, 0, 400).AddComponent<RawImage>();
        mainMenu.btnPt = Node("Portuguese", canvas, 200, 400).AddComponent<RawImage>();
        mainMenu.btnUsa.texture = Texture("flag_usa");
        mainMenu.btnEs.texture = Texture("flag_es");
        mainMenu.btnPt.texture = Texture("flag_pt");
        Transform games = Node("Games", canvas).transform;
        for (int i = 1; i <= 12; i++) Node("Game" + i, games).AddComponent<RawImage>().texture = Texture("icon_game" + i);
        mainMenu.btnDificultad = Node("Difficulty", canvas, 800, 400);
        foreach (string level in new[] { "ImagenFacil", "ImagenMedio", "ImagenDificil" })
            Node(level, mainMenu.btnDificultad.transform).AddComponent<RawImage>().texture = Texture(level);
        Image parental = Node("Parental", canvas, -800, 400).AddComponent<Image>();
        parental.sprite = Sprite("parental_ring");
        parental.fillAmount = 0;
        mainMenu.parentalImage = parental;
        helper.txtRate = Label("Rate", canvas, "Rate");
        helper.txtMoreGames = Label("MoreGames", canvas, "More games");
        helper.txtShare = Label("Share", canvas, "Share");

        mainMenu.diffultyScreen = Node("DifficultyScreen", canvas);
        Transform screen = mainMenu.diffultyScreen.transform;
        mainMenu.btnFacil = Node("Easy", screen, -300, 0);
        mainMenu.btnMedio = Node("Medium", screen, 0, 0);
        mainMenu.btnDificil = Node("Hard", screen, 300, 0);
        foreach (GameObject button in new[] { mainMenu.btnFacil, mainMenu.btnMedio, mainMenu.btnDificil })
        {
            button.AddComponent<RawImage>().texture = Texture("level_" + button.name.ToLowerInvariant());
            Node("disabled", button.transform).AddComponent<RawImage>().texture = Texture("disabled");
        }
        mainMenu.btnExitGame = Node("ExitGame", screen, 0, -300);
        mainMenu.btnExitGame.AddComponent<RawImage>().texture = Texture("exit_game");

        mainMenu.rateDialog = Node("RateDialog", canvas);
        mainMenu.txtRateDialog = Label("Question", mainMenu.rateDialog.transform, "Your opinion is important, would you like to rate this app?");
        mainMenu.txtRateYes = Label("Yes", mainMenu.rateDialog.transform, "Yes");
        mainMenu.txtRateNo = Label("No", mainMenu.rateDialog.transform, "No");
        mainMenu.rateDialog.SetActive(false);

        helper.GDPRLayer = Node("GDPRLayer", canvas);
        Label("Consent", helper.GDPRLayer.transform, "May we show personalised ads?");
        helper.GDPRLayer.SetActive(false);

        GameObject[] icons = Many(12, i => games.GetChild(i).gameObject);
        GameObject[] flags = { mainMenu.btnUsa.gameObject, mainMenu.btnEs.gameObject, mainMenu.btnPt.gameObject };
        GameObject[] levels = { mainMenu.btnFacil, mainMenu.btnMedio, mainMenu.btnDificil };
        // game, lang and level N (1..): the N-th button of its row
        Game.Wire("game", arg => Game.Nth(icons, Game.Arg(arg) - 1), arg => mainMenu.loadGame(Game.Arg(arg)));
        Game.Wire("lang", arg => Game.Nth(flags, Game.Arg(arg) - 1), arg => mainMenu.selectLanguageWithSound(Game.Arg(arg)));
        Game.Wire("difficulty", mainMenu.btnDificultad, arg => mainMenu.openDifficultyScreen(false));
        // The menu's back button opens the same screen with its exit button.
        Game.Wire("back", menu, arg => mainMenu.openDifficultyScreen(true));
        Game.Wire("level", arg => Game.Nth(levels, Game.Arg(arg) - 1), arg => mainMenu.selectDifficulty(Game.Arg(arg)));
        Game.Wire("close", mainMenu.diffultyScreen, arg => mainMenu.closeDifficultyScreen());
        Game.Wire("parental", parental.gameObject, arg => mainMenu.OnPointerDownParental());
        Game.Wire("parental-up", parental.gameObject, arg => mainMenu.OnPointerUpParental());
        Game.Wire("rate-yes", mainMenu.txtRateYes.gameObject, arg => mainMenu.openLinkRateAndClose());
        Game.Wire("rate-no", mainMenu.txtRateNo.gameObject, arg => mainMenu.closeRateDialog());
        Game.Wire("rate", helper.txtRate.gameObject, arg => helper.openRate());
        Game.Wire("more", helper.txtMoreGames.gameObject, arg => helper.openLinkBradevan());
        Game.Wire("link", menu, arg => helper.openLink(arg ?? throw new ArgumentException("link needs a URL")));
        Game.Wire("share", helper.txtShare.gameObject, arg => helper.shareGame());
        Game.Wire("gdpr", menu, arg => helper.openGDPRdialog());
        Game.Wire("gdpr-yes", helper.GDPRLayer, arg => helper.closeGDPRdialog(true));
        Game.Wire("gdpr-no", helper.GDPRLayer, arg => helper.closeGDPRdialog(false));
    }

    /// <summary>
    /// The win layer that every game scene has: inactive until the game shows it, with WinScript,
    /// OverlayParticles and its ParticlesPlayer, and the continue / exit controls of its menu; and the
    /// screen's home button.
    /// </summary>
    public static GameObject WinLayer(Transform canvas)
    {
        GameObject layer = Node("WinLayer", canvas);
        layer.SetActive(false);
        layer.AddComponent<AudioSource>();
        WinScript win = layer.AddComponent<WinScript>();
        ParticlesPlayer player = layer.AddComponent<ParticlesPlayer>();
        layer.AddComponent<OverlayParticles>().particlesPlayer = player;
        player.particles = Node("Particles", layer.transform).AddComponent<ParticleSystem>();
        win.soundWin = Clip("win");
        win.soundLose = Clip("lose");
        win.textWin = Label("TextWin", layer.transform).gameObject;
        win.menuExit = Node("MenuExit", layer.transform);
        win.txtContinue = Label("Continue", win.menuExit.transform);
        win.txtExit = Label("Exit", win.menuExit.transform);
        win.menuExit.SetActive(false);
        // The game screen's own home button, shown all through the game (Paint and Piano have no win).
        Text home = Label("Home", canvas, "⌂");
        home.transform.localPosition = new Vector3(-860, 440, 0);
        Game.Wire("continue", win.txtContinue.gameObject, arg => win.clickContinue());
        Game.Wire("exit", win.txtExit.gameObject, arg => win.returnToMainMenu());
        Game.Wire("home", home.gameObject, arg => win.returnToMainMenu());
        return layer;
    }
}
