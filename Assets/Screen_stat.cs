/*
 * Rebuilds the statistics screen's texts and its four circle indicators from user data whenever
 * navigation is about to switch to this screen. UpdateStatFromStore writes the classic totals and
 * the rush records as text. For each indicator it passes a percentage string from percent and a
 * 0–1 fraction from fraction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Screen_stat : MonoBehaviour
{
    private GameScreen thisScreen = GameScreen.StatMenu;
    private bool Active { get { return Manager.instance.currentScreen == thisScreen; } }

    public GameObject backBtn;
    public Text resultText;
    public Text resultText2;
    public Component_CircleIndicator[] indicator;


    Manager manager { get { return Manager.instance; } }
    // Start is called before the first frame update
    void Start()
    {
        backBtn.GetComponent<Button>().onClick.AddListener(() => { manager.SetScreen(GameScreen.MainMenu); });

        // Refreshing in the before-change handler fills the screen before it is shown. Because the
        // subscription is made in Start, only switches that happen after Start are heard.
        Manager.instance.OnBeforeScreenChanged += (current, next) =>
        {
            if (next == GameScreen.StatMenu)
            {
                UpdateStatFromStore();
            }
        };
    }

    // Update is called once per frame
    void Update()
    {
        if (Active && Input.GetKey(KeyCode.Escape))
        {
            manager.SetScreen(GameScreen.MainMenu);
        }
    }

    public void UpdateStatFromStore()
    {
        try
        {
            string eol = Environment.NewLine;
            UserDataStore store = Manager.instance.globalStore.userData;
            resultText.text = "Classic\n";
            resultText.text += string.Format("Total games: {0}", store.PlayedGames) + eol;
            resultText.text += string.Format("Total time: {0} sec", store.TotalDuration) + eol;
            resultText.text += string.Format("Total score: {0}", store.Score) + eol;
            SetIndicator(0, store.GameWins, store.PlayedGames, "WINS");
            SetIndicator(1, store.WinnedAI, store.PlayedGames, "Destroy AI");
            SetIndicator(2, store.GameFails, store.PlayedGames, "Fails");
            // Score is measured against a fixed 10000, e.g. 2500 gives "25%" and 0.25, while the
            // other indicators use played games as the total. The result is not capped: 15000
            // gives "150%" and 1.5.
            SetIndicator(3, store.Score, 10000, "Score");

            resultText2.text = "RUSH\n";
            resultText2.text += string.Format("Max distance: {0}", store.RushMaxDistance) + eol;
            resultText2.text += string.Format("Max score: {0}", store.RushMaxScore) + eol;
            resultText2.text += string.Format("Max speed: {0} m/s", store.RushMaxSpeed.ToString("0.00")) + eol;
            resultText2.text += string.Format("Max survive time: {0} sec", store.RushMaxSurviveTime.ToString("0.00")) + eol;
        }
        catch (Exception) { }
    }

    void SetIndicator(int id, int x, int max, string text)
    {
        indicator[id].SetInfo(percent(x, max), text, fraction(x, max));
    }

    string percent(int x, int max)
    {
        // A zero total gives "0%" instead of dividing by zero. For example, 3 wins out of 4 games
        // gives 75, shown as "75%", and 2 out of 3 gives 66.67, rounded to "67%".
        if (max == 0) return "0%";
        float val = (float)x / max * 100f;
        return string.Format("{0}%", val.ToString("0"));
    }

    float fraction(int x, int max)
    {
        if (max == 0) return 0f;
        return (float)x / max;
    }
}
