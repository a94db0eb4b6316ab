/*
 * Shows the result screen after a match. Its buttons lead back to the main menu or restart the
 * same mode, and holding Escape while the screen is shown also returns to the main menu.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class Screen_result : MonoBehaviour
{
    private GameScreen thisScreen = GameScreen.ResultScreen;
    public bool Active { get { return Manager.instance.currentScreen == thisScreen; } }
    private Manager manager { get { return Manager.instance; } }


    public GameObject backBtn;
    public GameObject repeatBtn;
    public GameObject tomainmenuBtn;

    public Text headerText;
    public Text scoreText;
    public Text resultText;
    [HideInInspector]
    public int added_bonus;
    [HideInInspector]
    public int added_totalScore;


    void Start()
    {
        // The component is looked up once, but the lambda reads currentMode when clicked, so the
        // repeat button restarts whatever mode the game screen holds at that moment.
        Screen_Game game = Manager.instance.canvas_Game.GetComponent<Screen_Game>();
        backBtn.GetComponent<Button>().onClick.AddListener(() => { Manager.instance.SetScreen(GameScreen.MainMenu); });
        // The game is set up and started before the screen switch, so the game screen is already
        // running when it becomes current.
        repeatBtn.GetComponent<Button>().onClick.AddListener(() => { manager.globalStore.level.SetupGame(game.currentMode); Manager.instance.SetScreen(GameScreen.GameScreen); });
        tomainmenuBtn.GetComponent<Button>().onClick.AddListener(() => { Manager.instance.SetScreen(GameScreen.MainMenu); });
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, not only on the first frame.
        if (Active && Input.GetKey(KeyCode.Escape))
        {
            manager.SetScreen(GameScreen.MainMenu);
        }
    }

    public void UpdateResultText()
    {
    }

    #region реф Achievement
    public static void GiveAchiveProgress(int score, EGameMode mode)
    {
        try
        {
        }
        catch (UnityException) { }
    }
    #endregion
}
