/*
 * Builds in code every object the game's components read from their fields. Build makes the camera
 * and the Manager root, with its music, button functions and toast, then one canvas a screen in
 * GameScreen order. Each screen builder adds that screen's component and fills its fields with
 * named children, and those names are what the host's commands look up. Small helpers create,
 * parent and size children and attach texts, images, buttons and toggles; each sprite or clip is a
 * new object carrying only a name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as Unity would load it: the Manager and one canvas a screen,
/// with the game's components and the objects, prefabs, placeholder sprites and clips they use.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The canvas size; Program also uses it to tell objects on the screen from those parked beyond
    /// it.
    /// </summary>
    public const float Width = 1920, Height = 1080;

    public static Manager Build()
    {
        PlayerLoop.Clear();
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();

        GameObject root = new GameObject("Manager");
        Manager manager = root.AddComponent<Manager>();
        root.AddComponent<GameMusic>();
        ButtonFunctions buttons = root.AddComponent<ButtonFunctions>();
        // The toast panel starts hidden; Toastr.Show activates it, and Toastr's Update hides it
        // again when its time is up.
        manager.Toastr = Add<Toastr>(root, "toast");
        manager.Toastr.panel = Child(manager.Toastr.gameObject, "toastPanel");
        manager.Toastr.panel.SetActive(false);
        manager.Toastr.text = Add<Text>(manager.Toastr.panel, "toastText");

        // Prefabs are assets, not scene objects: they sit under an inactive holder.
        GameObject prefabs = new GameObject("Prefabs");
        // Children of an inactive holder are inactive in the hierarchy, so Find, which needs
        // activeInHierarchy, never matches a prefab.
        prefabs.SetActive(false);

        // The order must follow the GameScreen enum, because Manager indexes this array with
        // (int)screen; swapping two entries would show the wrong canvas for both. The result
        // screen gets only a bare canvas.
        manager.canvases = new GameObject[]
        {
            Loading(), MainMenu(buttons), Category(), Game(prefabs), Settings(), Stat(), HowPlay(), Multiplayer(), Canvas("canvas_Result")
        };
        return manager;
    }

    static GameObject Loading()
    {
        GameObject c = Canvas("canvas_Loading");
        Screen_loading s = c.AddComponent<Screen_loading>();
        s.loader = Child(c, "loader");
        s.loadStatus = Label(c, "loadStatus", "Loading");
        s.led_on = Asset<Sprite>("led_on");
        s.led_off = Asset<Sprite>("led_off");
        // Four LEDs indexed 0 to 3, as Manager.Loader_led expects; all start with the off sprite,
        // and Loader_led swaps one sprite a call.
        Image[] leds = Enumerable.Range(0, 4).Select(i => Add<Image>(c, "led" + i)).ToArray();
        foreach (Image led in leds) led.sprite = s.led_off;
        (s.led0, s.led1, s.led2, s.led3) = (leds[0], leds[1], leds[2], leds[3]);
        return c;
    }

    static GameObject MainMenu(ButtonFunctions buttons)
    {
        GameObject c = Canvas("canvas_MainMenu");
        MainMenu m = c.AddComponent<MainMenu>();
        // vsAI and vsPlayer get no listener here; the remaining buttons are wired straight to
        // ButtonFunctions methods.
        m.btnGame_vs_AI = Btn(c, "vsAI");
        m.btnGame_vs_Player = Btn(c, "vsPlayer");
        m.btnMultiplayer = Btn(c, "Multiplayer", buttons.GoTo__MultiplayerPage);
        m.btnFoofle_leaderboard = Btn(c, "Leaderboards", buttons.Show__Leaderboards);
        Btn(c, "Achievements", buttons.Show__Achievements);
        Btn(c, "Settings", buttons.GoTo__Settings);
        Btn(c, "Stats", buttons.GoTo__Stats);
        Btn(c, "HowToPlay", buttons.GoTo__HowPlay);
        Btn(c, "RateUs", buttons.RateUs);
        Btn(c, "Music", buttons.ToggleGameMusic);
        m.textVersion = Label(c, "textVersion");
        return c;
    }

    static GameObject Category()
    {
        GameObject c = Canvas("canvas_Category");
        Screen_category s = c.AddComponent<Screen_category>();
        s.backBtn = Btn(c, "back").gameObject;
        // Each list's toggles share one ToggleGroup, so switching one on, which is all a click
        // does, switches the others off.
        s.ListSizes = Toggles(c, "ListSizes", "Toggle_size_mini", "Toggle_size_standart", "Toggle_size_big");
        s.ListLevel = Toggles(c, "ListLevel", "Toggle_easy", "Toggle_normal", "Toggle_hard");
        s.categoriesList = Child(c, "categoriesList");
        // Same order as EGameMode, so btn_modes[2] is Rush; the buttons are children of
        // categoriesList, not of the canvas.
        s.btn_modes = new[] { "Classic", "ShadowStrike", "Rush", "Conquer", "Surprize" }.Select(n => Btn(s.categoriesList, n)).ToArray();
        return c;
    }

    static GameObject Game(GameObject prefabs)
    {
        GameObject c = Canvas("canvas_Game");
        c.AddComponent<AudioSource>();
        // AudioControl plays through the AudioSource of its own object, so both go on the game
        // canvas.
        c.AddComponent<AudioControl>();
        // Screen_Game before GameBoard: on a move, the game screen hears of it (and sends it to a
        // multiplayer opponent) before the board's win check can end the game.
        Screen_Game g = c.AddComponent<Screen_Game>();
        GameBoard board = c.AddComponent<GameBoard>();

        g.textTime = Label(c, "textTime").gameObject;
        g.textProgress = Label(c, "textProgress").gameObject;
        g.audioGameWin = Asset<AudioClip>("audioGameWin");
        g.audioGameFail = Asset<AudioClip>("audioGameFail");
        g.audioCellClick = Asset<AudioClip>("audioCellClick");
        g.audioPlayerPick = Asset<AudioClip>("audioPlayerPick");
        g.audioPlayerErrorMove = Asset<AudioClip>("audioPlayerErrorMove");
        g.audioAIPick = Asset<AudioClip>("audioAIPick");
        g.player1ScoreText = Label(c, "player1Score");
        g.player2ScoreText = Label(c, "player2Score");
        g.playerLeftIndicator = Img(c, "turnLeft", "turn").gameObject;
        g.playerRightIndicator = Img(c, "turnRight", "turn").gameObject;
        g.playerLeftIndicator.SetActive(false);
        g.playerRightIndicator.SetActive(false);
        // The foreground is a child of the background, and both are 600 by 20, so the bar starts
        // full; Program reports the foreground's width out of 600.
        g.scoreProgressBG = Sized(Child(c, "scoreProgressBG"), 600, 20);
        g.scoreProgressFG = Sized(Child(g.scoreProgressBG, "scoreProgressFG"), 600, 20);
        g.speedometer = Add<Speedpmeter>(c, "speedometer");
        g.speedometer.Background = Add<Image>(g.speedometer.gameObject, "speedBackground");
        g.speedometer.Arrow = Add<Image>(g.speedometer.gameObject, "speedArrow");
        g.speedometer.Radial = Img(g.speedometer.gameObject, "speed", "radial");
        g.rush_info_panel = Child(c, "rushInfo");
        Label(g.rush_info_panel, "ValueDistance");
        Label(g.rush_info_panel, "ValueScore");
        g.topShadow = Child(c, "topShadow");
        g.rushSidesImg = Child(c, "rushSides");
        g.btnBack = Btn(c, "back").gameObject;

        PlayerPickPanel pick = Add<PlayerPickPanel>(c, "pickPanel");
        // Six buttons, pick0 to pick5, under the pick panel, so 'click pick3' finds one only while
        // that panel is active.
        pick.PlayerPickBtns = Enumerable.Range(0, 6).Select(i => Btn(pick.gameObject, "pick" + i)).ToArray();
        g.playerPickPanel = pick.gameObject;
        g.playerPickPanel_Rush = Child(c, "pickPanelRush");

        // The board area is 1520 by 800; Program's show leaves it out of the outline and prints
        // its MonoBox children as a grid.
        board.boardObject = Sized(Child(c, "board"), 1520, 800);
        board.icon_player = Asset<Sprite>("icon_player");
        board.icon_AI = Asset<Sprite>("icon_AI");
        board.icon_cellBG = Asset<Sprite>("icon_cellBG");
        // The cell template sits under the inactive Prefabs holder and carries a Button, the
        // component Program's click presses.
        board.boxCellPrefab = Cell(prefabs, "cell");
        board.boxCellPrefab.AddComponent<Button>();
        // The position marker is a child of the board object, which is why PrintBoard keeps only
        // the board children that have a MonoBox.
        g.playerPositionIndicator = Add<PlayerPositionIndicator>(board.boardObject, "playerPosition");

        // The two game-over windows are built alike: a 600 by 400 window titled 'Game over', with
        // an empty description and Repeat and Exit buttons wired to the same two game functions.
        g.win_simpleRepeatExit = Window(c, "win_simpleRepeatExit", g.BtnFunc_Repeat, g.BtnFunc_ToMainMenu);
        g.win_Rush1 = Window(c, "win_Rush1", g.BtnFunc_Repeat, g.BtnFunc_ToMainMenu);
        // The leave confirmation has no Window title; Leave calls the same main-menu function as
        // the windows' Exit, and Stay calls Hide_ExitConfirm.
        g.win_exitMultiplayerConfirm = Sized(Child(c, "win_exitMultiplayerConfirm"), 600, 400);
        Label(g.win_exitMultiplayerConfirm, "confirmText", "Leave the game?");
        Btn(g.win_exitMultiplayerConfirm, "Leave", g.BtnFunc_ToMainMenu);
        Btn(g.win_exitMultiplayerConfirm, "Stay", g.Hide_ExitConfirm);

        Emojis emojis = Add<Emojis>(c, "emojis");
        // Sized so that the panel has a width for Program's show to print.
        Sized(emojis.gameObject, 600, 120);
        g.emojisPanel = emojis;
        emojis.canvas = Child(c, "emojisLeft");
        emojis.canvasPlayer2 = Child(c, "emojisRight");
        Btn(c, "emojiPanel", emojis.TogglePanel);
        for (int i = 0; i < 6; i++)
        {
            Image emoji = Img(emojis.gameObject, "emoji" + i, "emoji" + i);
            Button button = emoji.gameObject.AddComponent<Button>();
            // emoji is declared inside the loop, so each listener keeps its own image; the loop
            // counter i is shared by every pass and would read 6 in all six listeners.
            button.onClick.AddListener(() => emojis.ClickEmoji(emoji));
        }
        // The emoji toast template also sits under Prefabs; its Animator holds a 1.5 s state and
        // an AfterStateMachine, whose exit event hands back the animator's object.
        GameObject toast = Child(prefabs, "emojiToast");
        toast.AddComponent<SpriteRenderer>();
        Animator animator = toast.AddComponent<Animator>();
        animator.stateLength = 1.5f;
        animator.behaviours.Add(new AfterStateMachine());
        emojis.emojiToastPrefab = toast;
        return c;
    }

    static GameObject Settings()
    {
        GameObject c = Canvas("canvas_Settings");
        Screen_settings s = c.AddComponent<Screen_settings>();
        s.backBtn = Btn(c, "back").gameObject;
        s.infoText = Label(c, "infoText");
        // Three preview cells, preview1 to preview3, each made by Cell, with only their MonoBox
        // kept for the settings screen.
        s.previewPrefab = Enumerable.Range(1, 3).Select(i => Cell(c, "preview" + i).GetComponent<MonoBox>()).ToArray();
        // Three selectors in this order: cell background, then the first and second player's
        // sprites.
        s.horizontalSelector = new[] { Selector(c, "cellBg"), Selector(c, "player1Sprite"), Selector(c, "player2Sprite") };
        // SelectList goes on the same object as the ToggleGroup, whose three toggles are its
        // children.
        s.selectList_cellStyle = Toggles(c, "cellStyle", "styleNone", "styleNumber", "styleLogo").AddComponent<SelectList>();

        FeedbackScript feedback = Add<FeedbackScript>(c, "feedbackForm");
        feedback.dropdown = Add<Dropdown>(feedback.gameObject, "topic");
        feedback.input = Add<InputField>(feedback.gameObject, "message");
        feedback.inputEmail = Add<InputField>(feedback.gameObject, "email");
        feedback.submit = Btn(feedback.gameObject, "submit");
        // The feedback button on the canvas calls the form's ToggleVisible; the form's own fields
        // and its submit button are children of feedbackForm.
        Btn(c, "feedback", feedback.ToggleVisible);
        return c;
    }

    static GameObject Stat()
    {
        GameObject c = Canvas("canvas_Stat");
        Screen_stat s = c.AddComponent<Screen_stat>();
        s.backBtn = Btn(c, "back").gameObject;
        s.resultText = Label(c, "resultText");
        s.resultText2 = Label(c, "resultText2");
        // Four circle indicators, each with a value, a label and a circle image named after it,
        // e.g. winsValue, winsLabel and winsCircle; show prints a partial fill such as
        // 'winsCircle: circle 0.40 full'.
        s.indicator = new[] { "wins", "destroyAI", "fails", "score" }.Select(n =>
        {
            Component_CircleIndicator circle = Add<Component_CircleIndicator>(c, n);
            circle.valueText = Label(circle.gameObject, n + "Value");
            circle.labelText = Label(circle.gameObject, n + "Label");
            circle.circle = Img(circle.gameObject, n + "Circle", "circle");
            return circle;
        }).ToArray();
        return c;
    }

    static GameObject HowPlay()
    {
        GameObject c = Canvas("canvas_HowPlay");
        Screen_HowPlay s = c.AddComponent<Screen_HowPlay>();
        s.backBtn = Btn(c, "back").gameObject;
        s.btns = Enumerable.Range(1, 3).Select(i => Btn(c, "page" + i)).ToArray();
        // Page buttons are stacked at x -700, 150 apart: page1 at y 200, page2 at 50 and page3 at
        // -100, all inside the canvas bounds, so show lists them.
        for (int i = 0; i < s.btns.Length; i++) s.btns[i].transform.localPosition = new Vector3(-700, 200 - i * 150);
        // One page sprite a button, in the same order; pageImage starts with a sprite named like
        // the first.
        s.img = Enumerable.Range(1, 3).Select(i => Asset<Sprite>("howToPlay" + i)).ToArray();
        s.pageImage = Img(c, "pageImage", "howToPlay1");
        s.selector = Img(c, "pageSelector", "selector");
        return c;
    }

    static GameObject Multiplayer()
    {
        GameObject c = Canvas("canvas_Multiplayer");
        Screen_multiplayer s = c.AddComponent<Screen_multiplayer>();
        s.backBtn = Btn(c, "back").gameObject;
        s.quickGameBtn = Btn(c, "quickGame");
        return c;
    }

    /// <summary>
    /// A cell (a board's or a settings preview): background image, label and icon.
    /// </summary>
    static GameObject Cell(GameObject parent, string name)
    {
        GameObject cell = Child(parent, name);
        // The cell's own Image is its background; the label and icon are separate children, held
        // by the MonoBox.
        cell.AddComponent<Image>();
        MonoBox box = cell.AddComponent<MonoBox>();
        box.label = Add<Text>(cell, "label");
        box.icon = Add<Image>(cell, "icon");
        return cell;
    }

    static HorizontalSelector Selector(GameObject parent, string name)
    {
        HorizontalSelector selector = Add<HorizontalSelector>(parent, name);
        selector.group = Child(selector.gameObject, name + "Variants");
        // Four variants laid out 100 apart, at x 0 to 300, each named after the selector with its
        // index and given a sprite of that name, e.g. cellBg0 to cellBg3.
        for (int i = 0; i < 4; i++) Img(selector.group, name + i, name + i).transform.localPosition = new Vector3(i * 100, 0);
        selector.selector = Child(selector.gameObject, name + "Selector");
        return selector;
    }

    static GameObject Window(GameObject parent, string name, UnityAction repeat, UnityAction exit)
    {
        GameObject window = Sized(Child(parent, name), 600, 400);
        Label(window, "textTitle", "Game over");
        Label(window, "textDesc");
        Btn(window, "Repeat", repeat);
        Btn(window, "Exit", exit);
        return window;
    }

    static GameObject Toggles(GameObject parent, string name, params string[] toggles)
    {
        GameObject list = Child(parent, name);
        ToggleGroup group = list.AddComponent<ToggleGroup>();
        // Every toggle joins the list's one group; toggles left outside a group would not switch
        // each other off.
        foreach (string toggle in toggles) Add<Toggle>(list, toggle).group = group;
        return list;
    }

    static GameObject Canvas(string name)
    {
        // Every canvas is 1920 by 1080, the bounds Program uses to tell shown objects from parked
        // ones.
        GameObject canvas = Sized(new GameObject(name), Width, Height);
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // SetParent appends the child as the last sibling, so child order follows creation order,
        // the order that Childs and the lookups walk.
        child.transform.SetParent(parent.transform);
        return child;
    }

    static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        return Child(parent, name).AddComponent<T>();
    }

    static GameObject Sized(GameObject go, float width, float height)
    {
        // SetSizeWithCurrentAnchors sets the rect's actual width and height, e.g. 600 by 20 for
        // the score bar, so the width that Program's show reads is exactly this value.
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        return go;
    }

    static Text Label(GameObject parent, string name, string text = "")
    {
        Text label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    static Image Img(GameObject parent, string name, string sprite)
    {
        Image image = Add<Image>(parent, name);
        // Each image gets its own sprite object named by the string, so turnLeft and turnRight
        // both print 'turn' and yet hold different sprites.
        image.sprite = Asset<Sprite>(sprite);
        return image;
    }

    static Button Btn(GameObject parent, string name, UnityAction onClick = null)
    {
        Button button = Add<Button>(parent, name);
        // A null onClick leaves the button with no listener, and a click then invokes an empty
        // event.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A placeholder sprite or clip: only a name.
    /// </summary>
    static T Asset<T>(string name) where T : Object, new()
    {
        // A new object on every call, never shared: Asset<Sprite>("led_off") called twice gives
        // two sprites with the same name, which is why Loading reuses its one led_off for all four
        // LEDs.
        return new T() { name = name };
    }
}
