// The game's two scenes, built in code as the editor would hold them, with every field that the
// scripts read filled in. Buttons are wired to the methods that the editor's click events name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public partial class Player
{
    /// <summary>
    /// Each wired button with the method it calls. Do searches these by name for the click command.
    /// </summary>
    readonly Dictionary<Selectable, Action> actions = new Dictionary<Selectable, Action>();
    /// <summary>
    /// The panels whose names Screen lists while they are active.
    /// </summary>
    readonly List<GameObject> panels = new List<GameObject>();
    /// <summary>
    /// The load scene's gear image, whose turn Screen prints.
    /// </summary>
    Transform gear;

    /// <summary>
    /// Engine.Frame calls this after the old scene's objects are gone. The canvas must be in
    /// Engine.roots: a parentless object counts as active only as a root, so otherwise LoadControl
    /// would never get its messages.
    /// </summary>
    void LoadScene()
    {
        GameObject canvas = new GameObject("Canvas");
        Engine.roots.Add(canvas);
        gear = Make<Image>("gear", canvas.transform).transform;
        gear.gameObject.AddComponent<LoadControl>();
    }

    void MainScene()
    {
        // The scene is built again each time "Sc" loads. Clearing drops the entries for the last
        // build's destroyed buttons and panels.
        actions.Clear();
        panels.Clear();
        GameObject root = new GameObject("Canvas");
        Engine.roots.Add(root);
        Transform canvas = root.transform;

        GameObject control = Make("control", canvas);
        GameControl game = control.AddComponent<GameControl>();
        GUIControl gui = control.AddComponent<GUIControl>();
        SoundControl sound = control.AddComponent<SoundControl>();
        sound.sourceSound = control.AddComponent<AudioSource>();
        // Every public AudioClip field of SoundControl gets a clip named after that field, so the
        // screen's sound line names the field that was played.
        foreach (FieldInfo f in typeof(SoundControl).GetFields())
            if (f.FieldType == typeof(AudioClip))
                f.SetValue(sound, new AudioClip(f.Name));
        // Sound starts on. Of the eight flags, one per card in CardPrefab, only the first is set.
        game.soundOn = true;
        game.characters = new bool[8];
        game.characters[0] = true;

        // Panels are registered, and so listed on screen, in the order menu, settings,
        // characterSelect, characterSelectPrompt, inGame, tutorial, inGamePrompt.
        GameObject menuPanel = Panel("menu", canvas);
        MenuControl menu = menuPanel.AddComponent<MenuControl>();
        Press<Button>("EnterDungeon", menuPanel.transform, menu.EnterDungeon);
        Press<Button>("Settings", menuPanel.transform, menu.Settings);
        Press<Button>("Exit", menuPanel.transform, menu.Exit);

        GameObject settingsPanel = Panel("settings", canvas);
        Settings settings = settingsPanel.AddComponent<Settings>();
        settings.music = Press<Toggle>("Music", settingsPanel.transform, settings.MusicOnOff).transform;
        settings.musicOn = new Sprite("musicOn");
        settings.musicOff = new Sprite("musicOff");
        Press<Button>("Close", settingsPanel.transform, settings.Close);

        GameObject shopPanel = Panel("characterSelect", canvas);
        CharacterSelect shop = shopPanel.AddComponent<CharacterSelect>();
        // The shop starts with no cards. The card command and the screen both use the index in
        // characterGroup.
        shop.character = CardPrefab();
        shop.characterGroup = new List<Transform>();
        shop.characterParent = Make("cards", shopPanel.transform).transform;
        shop.coins = Make<Text>("coins", shopPanel.transform);
        shop.coinPack = 100;
        Press<Button>("BuyCoins", shopPanel.transform, shop.buyCoins);
        // The buy prompt sits inside the shop panel and is hidden once built. It shows only while
        // the shop is active and something activates the prompt.
        GameObject buyPrompt = Panel("characterSelectPrompt", shopPanel.transform);
        shop.promptText = Make<Text>("promptText", buyPrompt.transform);
        shop.ok = Press<Button>("Ok", buyPrompt.transform, shop.confirmBuy);
        shop.exit = Press<Button>("Cancel", buyPrompt.transform, shop.cancelBuy);
        buyPrompt.SetActive(false);

        GameObject playPanel = Panel("inGame", canvas);
        Transform p = playPanel.transform;
        inGame play = playPanel.AddComponent<inGame>();
        play.Background = Make<Image>("Background", p);
        play.boardParent = Make("board", p).transform;
        play.score = Make<Text>("score", p);
        play.topScore = Make<Text>("topScore", p);
        play.coins = Make<Text>("coins", p);
        play.character = MakeCharacter(p, play);
        play.block = BlockPrefab();
        play.line = LinePrefab();
        play.lines = new List<Line>();
        play.blocks = new List<Block>();
        play.blocksSelected = new List<Block>();
        // There are five block types, one per sprite in BlockPrefab, on a 6 by 6 board. Board
        // sizes its grid from lengthX and lengthY, so the screen prints six rows of six.
        play.blockTypes = 5;
        play.lengthX = 6;
        play.lengthY = 6;
        play.dmgMultiplier = 1;
        Press<Button>("Pause", p, play.Pause);
        // The tutorial is a hidden panel inside the play panel, with three line images and a
        // CloseTut button.
        play.tutorial = Panel("tutorial", p);
        Tutorial tutorial = play.tutorial.AddComponent<Tutorial>();
        tutorial.moveWait = 1;
        tutorial.lines = new List<Transform>();
        for (int i = 0; i < 3; i++)
            tutorial.lines.Add(Make<Image>("line" + i, play.tutorial.transform).transform);
        Press<Button>("CloseTut", play.tutorial.transform, play.CloseTut);
        play.tutorial.SetActive(false);

        // Resume calls the same Pause method as the play panel's Pause button. The prompt's Exit
        // shares its name with the menu's Exit, and click takes whichever is active.
        GameObject pausePrompt = Panel("inGamePrompt", canvas);
        Press<Button>("Resume", pausePrompt.transform, play.Pause);
        Press<Button>("Exit", pausePrompt.transform, play.Exit);
        // Deactivating play.replay also hides the Replay button inside it, both from the screen
        // and from click.
        play.replay = Make("replay", pausePrompt.transform);
        Press<Button>("Replay", play.replay.transform, play.Replay);

        // Wiring comes last, once every panel and control exists. The host later reads these
        // controls back through GameControl.controlRef.
        gui.menu = menuPanel;
        gui.settings = settingsPanel;
        gui.characterSelect = shopPanel;
        gui.characterSelectPrompt = buyPrompt;
        gui.inGame = playPanel;
        gui.inGamePrompt = pausePrompt;
        game.controlRefGUI = gui;
        game.controlRefMenu = menu;
        game.controlRefSound = sound;
        game.controlRefSettings = settings;
        game.controlRefCharacter = shop;
        game.controlRefInGame = play;
    }

    /// <summary>
    /// All three maxima are 10. Each status bar's transform doubles as the RectTransform whose
    /// width Screen prints. The cast works because every GameObject here gets a RectTransform.
    /// </summary>
    Character MakeCharacter(Transform parent, inGame play)
    {
        Character c = Make<Character>("Character", parent);
        Transform t = c.transform;
        c.pTexture = Make<Image>("pTexture", t);
        c.pShadow = Make<Image>("pShadow", t);
        c.pName = Make<Text>("pName", t);
        c.pPrice = Make<Text>("pPrice", t);
        c.cIcon = Make<Image>("cIcon", t);
        c.maxHp = c.maxAttk = c.maxDef = 10;
        c.statusHpImg = Make<Image>("statusHp", t);
        c.statusAttkImg = Make<Image>("statusAttk", t);
        c.statusDefImg = Make<Image>("statusDef", t);
        c.statusHp = (RectTransform)c.statusHpImg.transform;
        c.statusAttk = (RectTransform)c.statusAttkImg.transform;
        c.statusDef = (RectTransform)c.statusDefImg.transform;
        c.frenzy = Press<Button>("Frenzy", t, play.Frenzy);
        // Frenzy starts off. Clicking it does nothing and the screen shows "[Frenzy: off]" until a
        // script turns it on.
        c.frenzy.interactable = false;
        c.damage = Make<Image>("damage", t);
        // Both colors are red: norm fully transparent, fade half transparent.
        c.norm = new Color(1, 0, 0, 0);
        c.fade = new Color(1, 0, 0, .5f);
        return c;
    }

    /// <summary>Prefabs are not in the scene: they never run, their copies do.</summary>
    static Transform CardPrefab()
    {
        // There are eight cards, one per flag set up in MainScene. Each name also names its
        // picture, and prices run from 0 to 500 coins.
        string[] names = { "Squire", "Ranger", "Wizard", "Thief", "Druid", "Monk", "Paladin", "Warlock" };
        GameObject root = new GameObject("card");
        ((RectTransform)root.transform).sizeDelta = new Vector2(200, 300);
        SelectCharacter card = root.AddComponent<SelectCharacter>();
        root.AddComponent<Button>();
        card.pTexture = Make<Image>("pTexture", root.transform);
        card.pName = Make<Text>("pName", root.transform);
        card.pPrice = Make<Text>("pPrice", root.transform);
        card.cIcon = Make<Image>("cIcon", root.transform);
        card.playerName = names;
        card.playerPrice = new[] { 0, 50, 100, 150, 200, 300, 400, 500 };
        card.playerTexture = Array.ConvertAll(names, n => new Sprite(n));
        card.backgroundTexture = new Sprite[8];
        // Each card gets a background picture and a field bg0 to bg7, set by reflection, holding a
        // one-element array with its own index, so bg3 is { 3 }.
        for (int i = 0; i < 8; i++)
        {
            card.backgroundTexture[i] = new Sprite("background" + i);
            typeof(SelectCharacter).GetField("bg" + i).SetValue(card, new[] { i });
        }
        card.Grey = new Material("Grey");
        card.buyParticle = root.AddComponent<ParticleSystem>();
        return root.transform;
    }

    static Transform BlockPrefab()
    {
        // The cell root is 100 by 100, the size Board divides positions by, so a copy at (300,
        // 100) is x 3, y 1. The Block sits on a child, which is why Board searches children.
        GameObject root = new GameObject("cell");
        ((RectTransform)root.transform).sizeDelta = new Vector2(100, 100);
        GameObject shown = Make("block", root.transform);
        Block b = shown.AddComponent<Block>();
        b.blockParent = (RectTransform)root.transform;
        b.block = (RectTransform)shown.transform;
        b.block.sizeDelta = new Vector2(100, 100);
        b.blockTexture = shown.AddComponent<Image>();
        b.particles = shown.AddComponent<ParticleSystem>();
        b.E = shown.AddComponent<Enemy>();
        b.E.enabled = false;
        // The sprites are health, attack, defense, coin and enemy, so the board prints H, A, D, C
        // or E.
        b.bTexture = Array.ConvertAll(new[] { "health", "attack", "defense", "coin", "enemy" }, n => new Sprite(n));
        b.moveSpeed = 4;
        return root.transform;
    }

    static RectTransform LinePrefab()
    {
        // A line has four images, one per direction, all disabled until a script enables one.
        GameObject root = new GameObject("line");
        Line l = root.AddComponent<Line>();
        l.lineParent = (RectTransform)root.transform;
        l.lineHorizontal = Make<Image>("lineHorizontal", root.transform);
        l.lineVertical = Make<Image>("lineVertical", root.transform);
        l.lineAscend = Make<Image>("lineAscend", root.transform);
        l.lineDescend = Make<Image>("lineDescend", root.transform);
        l.lineHorizontal.enabled = l.lineVertical.enabled = l.lineAscend.enabled = l.lineDescend.enabled = false;
        return l.lineParent;
    }

    /// <summary>
    /// A new object is never a root, so it joins the scene only through its parent.
    /// </summary>
    static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Make<T>(string name, Transform parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Registers the panel so that Screen lists it.
    /// </summary>
    GameObject Panel(string name, Transform parent)
    {
        GameObject panel = Make(name, parent);
        panels.Add(panel);
        return panel;
    }

    /// <summary>
    /// Registers the button with its method. One method may serve several buttons, as Pause does.
    /// </summary>
    T Press<T>(string name, Transform parent, Action action) where T : Selectable, new()
    {
        T button = Make<T>(name, parent);
        actions[button] = action;
        return button;
    }
}
