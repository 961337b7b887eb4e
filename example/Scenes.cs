/*
 * Builds the game's scenes and its button prefab, as the Unity editor holds them: the objects the
 * scripts look up by name, each button wired to what the scene's button calls. Layout is only what
 * the scripts read: sizes of buttons and the preview area, in screen pixels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Each scene path maps to the method that builds it. The Player constructor calls Register
    /// before it loads "Scenes/MenuScene", so every path passed to SceneManager.LoadScene must
    /// match one registered here.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("Scenes/MenuScene", Menu);
        SceneManager.Register("Scenes/SelectScene", Select);
        SceneManager.Register("Scenes/GameScene", Game);
        SceneManager.Register("Scenes/OptionsScene", Options);
        SceneManager.Register("Scenes/HelpScene", Help);
        SceneManager.Register("Scenes/WinScene", Win);
        Resources.RegisterPrefab("Prefabs/SimpleButton", SimpleButtonPrefab);
    }

    /// <summary>
    /// What every scene holds: the camera with the table background and the fade, the canvas that
    /// switches scenes, and the sound effects.
    /// </summary>
    static ScenesComponent Common()
    {
        // The camera is named "Main Camera" because Game() looks it up with GameObject.Find by
        // that exact name to add the raycaster.
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<BackgroundComponent>();
        camera.AddComponent<FadeInComponent>();
        new GameObject("SoundEffects").AddComponent<SoundEffectsComponent>();
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        // Each scene builder puts its UI under this canvas and wires its buttons to this
        // ScenesComponent's methods.
        return canvas.AddComponent<ScenesComponent>();
    }

    static GameObject Ui(string name, Transform parent)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent);
        ((RectTransform)g.transform).sizeDelta = new Vector2(160f, 30f);
        g.AddComponent<CanvasRenderer>();
        return g;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static void Button(Transform parent, string name, params UnityAction[] calls)
    {
        GameObject g = Ui(name, parent);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        g.AddComponent<ClickyButton>();
        // The child label is named "Text" and shows the button's own name. Player's click finds a
        // button by its object name or by this text, so the two always match for buttons built
        // here.
        Label("Text", g.transform, name);
        // Listeners are added in the order they are given, and onClick runs them in that order.
        // For example, the game's Options button saves the game state before ShowOptions runs.
        foreach (UnityAction call in calls)
            b.onClick.AddListener(call);
    }

    /// <summary>
    /// Toggle > Background > Checkmark, the two images the scripts show and hide.
    /// </summary>
    static Toggle Toggle(Transform parent, string name)
    {
        GameObject g = Ui(name, parent);
        GameObject background = Ui("Background", g.transform);
        background.AddComponent<Image>();
        // The Toggle object has no Image of its own, so GetComponentsInChildren<Image>() returns
        // Background at index 0 and Checkmark at index 1. Player's show reads index 1 as the
        // checkmark.
        Ui("Checkmark", background.transform).AddComponent<Image>();
        return g.AddComponent<Toggle>();
    }

    static GameObject SimpleButtonPrefab()
    {
        // The prefab has a null parent, so it sits under no canvas until it is instantiated.
        GameObject g = Ui("SimpleButton", null);
        g.AddComponent<Image>();
        g.AddComponent<Button>();
        g.AddComponent<SimpleButton>();
        Label("Text", g.transform, string.Empty);
        return g;
    }

    static void Menu()
    {
        ScenesComponent scenes = Common();
        Transform c = scenes.transform;
        Button(c, "Play", () => scenes.SwitchToGame());
        Button(c, "Select", () => scenes.SwitchToScene("Scenes/SelectScene"));
        Button(c, "Options", scenes.ShowOptions);
        Button(c, "Quit", scenes.Quit);
    }

    static void Select()
    {
        ScenesComponent scenes = Common();
        Transform c = scenes.transform;
        SelectComponent select = scenes.gameObject.AddComponent<SelectComponent>();
        foreach (string side in new[] { "landscape", "portrait" })
            Ui("GameList_" + side, Ui("ScrollView_" + side, c).transform).AddComponent<VerticalLayoutGroup>();
        Label("PreviewTitle", c, string.Empty);
        Label("GameStats", c, string.Empty);
        GameObject area = Ui("PreviewArea", c);
        area.AddComponent<Image>();
        // The preview area is centred at 900, 400 and is 640 by 400 screen pixels.
        area.transform.position = new Vector3(900f, 400f, 0f);
        ((RectTransform)area.transform).sizeDelta = new Vector2(640f, 400f);
        // The listener ignores the toggle's new value; every flip calls ToggleFavorite.
        Toggle(c, "ToggleFavorite").onValueChanged.AddListener(delegate(bool on) { select.ToggleFavorite(); });
        // Because previewOnly is set, Player's Table skips this board, so tap and drag find no
        // game on the select screen.
        new GameObject("SolitairePreview").AddComponent<SolitaireComponent>().previewOnly = true;
        Button(c, "All", () => select.Filter(string.Empty));
        Button(c, "Favorites", () => select.Filter("favorites"));
        Button(c, "Types", select.ShowTypes);
        Button(c, "Play", select.Play);
        Button(c, "Help", () => scenes.SwitchToScene("Scenes/HelpScene"));
        Button(c, "Back", scenes.Back);
    }

    static void Game()
    {
        ScenesComponent scenes = Common();
        Transform c = scenes.transform;
        GameObject camera = GameObject.Find("Main Camera");
        // Only the game scene gets a Physics2DRaycaster. Player's Press refuses a press while this
        // raycaster is disabled.
        camera.AddComponent<Physics2DRaycaster>();
        camera.AddComponent<FPSComponent>();
        SolitaireComponent solitaire = new GameObject("Solitaire").AddComponent<SolitaireComponent>();
        // The counters are wired here and start at "0" moves and "0s".
        solitaire.movesText = Label("Text_Moves", c, "0");
        solitaire.timeText = Label("Text_Time", c, "0s");
        Button(c, "Undo", solitaire.Undo);
        Button(c, "Redo", solitaire.Redo);
        Button(c, "Hint", solitaire.Hint);
        Button(c, "New", () => solitaire.NewGame());
        Button(c, "Restart", solitaire.Restart);
        // The game state is saved before the options scene opens.
        Button(c, "Options", solitaire.SaveGameState, scenes.ShowOptions);
        Button(c, "Menu", scenes.SwitchToMenu);
    }

    static void Options()
    {
        ScenesComponent scenes = Common();
        Transform c = scenes.transform;
        OptionsComponent options = scenes.gameObject.AddComponent<OptionsComponent>();
        // The dropdowns are created with no options. Player's show prints an empty option text
        // when value is not below options.Count.
        foreach (string name in new[] { "Dropdown_Background", "Dropdown_CardColor", "Dropdown_CardDesign" })
            Ui(name, c).AddComponent<Dropdown>();
        foreach (string name in new[] { "Toggle_FancyDrag", "Toggle_MessyCards", "Toggle_Sounds" })
            Toggle(c, name);
        Transform preview = Ui("Preview", c).transform;
        // These four images are the ones the options scene recolours and hides, all nested under
        // Preview.
        foreach (string name in new[] { "Image_Background", "Image_Card", "Image_CardBack", "Image_CardDesign" })
            Ui(name, preview).AddComponent<Image>();
        Button(c, "Save", options.Save, scenes.Back);
        Button(c, "Back", scenes.Back);
    }

    static void Help()
    {
        ScenesComponent scenes = Common();
        Transform c = scenes.transform;
        scenes.gameObject.AddComponent<HelpComponent>();
        Label("Text_Title", c, string.Empty);
        GameObject content = Ui("Content", c);
        content.AddComponent<VerticalLayoutGroup>();
        // HelpText sits inside Content, which has a vertical layout group.
        Label("HelpText", content.transform, string.Empty);
        Button(c, "Back", scenes.Back);
    }

    static void Win()
    {
        ScenesComponent scenes = Common();
        Transform c = scenes.transform;
        // The win scene's particle system carries the explosion sound on the same object.
        GameObject particles = new GameObject("Particles");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<ExplosionSound>();
        Button(c, "New game", () => scenes.SwitchToGame());
        Button(c, "Menu", scenes.SwitchToMenu);
    }
}
