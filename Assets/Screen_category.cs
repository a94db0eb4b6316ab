/*
 * Runs the category menu. It restores the saved size and difficulty toggles. When a mode button is
 * pressed, it saves the selected toggles, sets the mode, start parameter and board size on
 * Screen_Game, starts the game and shows the game screen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Screen_category : MonoBehaviour
{
      [Header("Buttons")]
      public GameObject backBtn;
      public GameObject categoriesList, ListSizes, ListLevel;
      public Button[] btn_modes;

      string[] size_labels = new string[] { "Toggle_size_mini", "Toggle_size_standart", "Toggle_size_big" };
      string[] level_labels = new string[] { "Toggle_easy", "Toggle_normal", "Toggle_hard" };

      GameScreen thisScreen = GameScreen.CategoryMenu;
      /// <summary>
      /// Indexed by button position, so btn_modes must follow this order and hold at most five
      /// entries.
      /// </summary>
      EGameMode[] mode_map = new EGameMode[] {EGameMode.ClassicGame, EGameMode.ShadowStrike, EGameMode.Rush, EGameMode.Conquer, EGameMode.Surprize};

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
            backBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                  Manager.instance.SetScreen(GameScreen.MainMenu);
                  SaveLoad.SaveUserData();
            });

            for (int i = 0; i < btn_modes.Count(); i++)
            {
                  int id = i;
                  btn_modes[i].onClick.AddListener(() => { btn_category_click(id); });
            }
      }

      void Update()
      {
            // Escape goes back only while this screen is the current one.
            if (Active && Input.GetKeyDown(KeyCode.Escape)) manager.navigator.GoBack();
      }

      public void Loaded()
      {
            int size = manager.globalStore.userData.sel_size;
            int level = manager.globalStore.userData.sel_level;
            // Saved indices become toggle names through the label arrays, so they must lie between
            // 0 and 2, and a child with exactly that name must exist.
            ListSizes.Childs().FirstOrDefault(s => s.name == size_labels[size]).GetComponent<Toggle>().isOn = true;
            ListLevel.Childs().FirstOrDefault(s => s.name == level_labels[level]).GetComponent<Toggle>().isOn = true;
      }

      void btn_category_click(int id)
      {
            Screen_Game game = Manager.instance.canvas_Game.GetComponent<Screen_Game>();
            UserDataStore userData = manager.globalStore.userData;
            string sel_level = ListLevel.GetComponent<ToggleGroup>().ActiveToggles().FirstOrDefault().name;
            string sel_size = ListSizes.GetComponent<ToggleGroup>().ActiveToggles().FirstOrDefault().name;
            // Toggle names turn back into indices; a name missing from the array gives -1.
            int level = level_labels.ToList().IndexOf(sel_level);
            int size = size_labels.ToList().IndexOf(sel_size);
            userData.sel_level = level;	
            userData.sel_size = size;
            // The selections are saved before the game starts, whichever mode was picked.
            SaveLoad.SaveUserData();
            EGameMode mode = mode_map[id];
            game.currentMode = mode;            
            // Conquer starts from random positions; for Rush, the branch below replaces the param
            // set here.
            if (mode == EGameMode.Conquer) game.currentParam = EStartParamMode.RandomPos;
            else game.currentParam =  EStartParamMode.PlayerVsAI;

            if (mode == EGameMode.Rush)
            {
                  game.currentParam = EStartParamMode.RushStartState;
                  // Rush ignores the chosen size and always uses 19 by 10.
                  game.SetBoardSize(19, 10);
            }
            else switch (size)
            {
                        // Size 0, or -1 from an unknown toggle name, gives 10 by 10; for example,
                        // size 2 gives 38 by 20.
                        default: game.SetBoardSize(10, 10); break;
                        case 1: game.SetBoardSize(19, 10); break;
                        case 2: game.SetBoardSize(38, 20); break;
                  }
            // Mode, param and size are all set before Game_Start is called, and the game screen is
            // shown only afterwards.
            game.Game_Start();
            manager.SetScreen(GameScreen.GameScreen);
      }
}
