using GooglePlayGames;
using UnityEngine;

public class ButtonFunctions : MonoBehaviour
{
    private Manager manager => Manager.instance;
    
    void Start(){}
    void Update(){}
    
    public void RateUs()
    {
#if UNITY_ANDROID
        Application.OpenURL(string.Format("market://details?id={0}", "com.vellezo.filler"));
#endif
    }

    public void ToggleGameMusic()
    {
        GameMusic sound = manager.GetComponent<GameMusic>();
        sound.ToggleMusic();
        SaveLoad.SaveUserData();
    }

    public void ShareUs()
    {
    }

    #region moving between scenes

    public void GoTo__MainMenu()
    {
        manager.SetScreen(GameScreen.MainMenu);
    }
    public void GoTo__Settings()
    {
        manager.SetScreen(GameScreen.SettingsMenu);
    }
    public void GoTo__Stats()
    {
        manager.SetScreen(GameScreen.StatMenu);
    }

    public void GoTo__Categoru()
    {
        manager.SetScreen(GameScreen.CategoryMenu);
    }

    public void GoTo__HowPlay()
    {
        manager.SetScreen(GameScreen.HowPlay);
    }

    public void GoTo__MultiplayerPage()
    {
        manager.SetScreen(GameScreen.Multiplayer);
    }
    #endregion

    public void Show__Achievements()
    {
        // for authorized user
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // show achievements UI
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
        else
        {
            Debug.Log("Cannot show Achievements, not logged in");
        }
    }

    public void Show__Leaderboards()
    {
        // for authorized user
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // show Leadboard UI
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
        else
        {
            Debug.Log("Cannot show leaderboard: not authenticated");
        }
    }
}
