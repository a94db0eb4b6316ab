using GooglePlayGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene's root: one canvas a screen, of which only the current one is shown, and the
/// start-up that loads the user data and hands over to the loading screen.
/// </summary>
public class Manager : MonoBehaviour
{
    public static Manager instance;

    public event UnityAction<GameScreen, GameScreen> OnBeforeScreenChanged;

    /// <summary>
    /// Indexed by GameScreen. Every canvas stays active, so each screen's Update keeps running.
    /// </summary>
    public GameObject[] canvases;
    public Toastr Toastr;

    public GameScreen currentScreen { get; private set; }
    public Navigator navigator = new Navigator();
    public GlobalStore globalStore = new GlobalStore();
    public Admob Admob = new Admob();
    bool loaded;

    public GameObject canvas_Game { get { return canvases[(int)GameScreen.GameScreen]; } }
    public GameObject canvas_Stat { get { return canvases[(int)GameScreen.StatMenu]; } }
    public Screen_Game game { get { return canvas_Game.GetComponent<Screen_Game>(); } }

    void Awake()
    {
        instance = this;
        ShowCanvas(currentScreen);
    }

    /// <summary>
    /// The start-up runs on the first frame, once every screen's Start has run.
    /// </summary>
    void Update()
    {
        if (loaded) return;
        loaded = true;
        globalStore.userData = SaveLoad.LoadUserData();
        Screen<Screen_settings>(GameScreen.SettingsMenu).StartCallFromManager();
        Screen<Screen_category>(GameScreen.CategoryMenu).Loaded();
        GetComponent<GameMusic>().PlayMusic(globalStore.userData.gameMusicStart);
        Loader_led(0, true);
        Screen<Screen_loading>(GameScreen.Loading).NextLoadGooglePlayService();
    }

    T Screen<T>(GameScreen screen)
    {
        return canvases[(int)screen].GetComponent<T>();
    }

    public void SetScreen(GameScreen screen, bool remember = true)
    {
        OnBeforeScreenChanged?.Invoke(currentScreen, screen);
        if (remember) navigator.Push(currentScreen);
        currentScreen = screen;
        ShowCanvas(screen);
    }

    void ShowCanvas(GameScreen screen)
    {
        for (int i = 0; i < canvases.Length; i++) canvases[i].GetComponent<Canvas>().enabled = i == (int)screen;
    }

    /// <summary>
    /// Lights a loading LED. LED 3, the ads, is the loader's last step, so the main menu opens.
    /// </summary>
    public void Loader_led(int led, bool on)
    {
        Screen_loading loading = Screen<Screen_loading>(GameScreen.Loading);
        new Image[] { loading.led0, loading.led1, loading.led2, loading.led3 }[led].sprite = on ? loading.led_on : loading.led_off;
        if (led != 3) return;
        SetScreen(GameScreen.MainMenu);
        if (PlayGamesPlatform.Instance.localUser.authenticated) Screen<MainMenu>(GameScreen.MainMenu).UnblockMultiplayerButton();
    }
}
