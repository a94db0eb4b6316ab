/*
 * On the first frame, and only once, connects each pick button to Screen_Game.PlayerPickColor
 * using the button's array index.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPickPanel : MonoBehaviour
{
      public Button[] PlayerPickBtns;
      bool init = false;

      void InitStart()
      {
            Screen_Game game = Manager.instance.canvas_Game.GetComponent<Screen_Game>();

            for (int i = 0; i < PlayerPickBtns.Count(); i++)
            {
                  // Copied on each pass so every listener keeps its own index rather than the loop
                  // variable's final value.
                  int pick = i;
                  Button btn = PlayerPickBtns[i];
                  if (btn == null) continue;
                  PlayerPickBtns[i].onClick.AddListener(() => { game.PlayerPickColor(pick, false); });
            }
      }

      void Update()
      {
            if (!init)
            {
                  init = true;
                  InitStart();
            }
      }
}
