/*
 * Sets up the main menu: the two game buttons store a start mode on the game screen and then open
 * the category menu, where the mode and board are chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
      [Header("Game")]
      public Button btnGame_vs_AI;
      public Button btnGame_vs_Player;
      public Button btnMultiplayer;
      public Button btnFoofle_leaderboard;

      [Header("Other element")]
      public Text textVersion;

      GameScreen thisScreen;

      public bool Active
      {
            get
            {
                  return Manager.instance.currentScreen == thisScreen;
            }
      }

      Manager manager
      {
            get
            {
                  return Manager.instance;
            }
      }

      void Start()
      {
            btnGame_vs_AI.onClick.AddListener(() => { PlayGame(EStartParamMode.PlayerVsAI); });
            btnGame_vs_Player.onClick.AddListener(() => { PlayGame(EStartParamMode.PlayerVsPlayer); });
            // The leaderboard button is shown only on Android.
            if (Application.platform != RuntimePlatform.Android) btnFoofle_leaderboard.Hide();

            textVersion.text = string.Format("{0}", Application.version);

            // Multiplayer stays disabled until UnblockMultiplayerButton is called.
            btnMultiplayer.interactable = false;
      }

      void PlayGame(EStartParamMode param)
      {
            Screen_Game screenGame = manager.canvas_Game.GetComponent<Screen_Game>();
            // The start mode is stored on the game screen before the screen switch, so it is
            // already in place when the category menu opens.
            screenGame.currentParam = param;
            manager.SetScreen(GameScreen.CategoryMenu);
      }

      public void UnblockMultiplayerButton()
      {
            btnMultiplayer.interactable = true;
      }
}
