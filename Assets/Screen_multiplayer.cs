using Assets.GoogleMultiplayer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Multiplayer screen: a quick game searches for an opponent through Play Games.
/// </summary>
public class Screen_multiplayer : MonoBehaviour
{
    public GameObject backBtn;
    public Button quickGameBtn;

    void Start()
    {
        backBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            RaceManager.Instance?.CleanUp();
            Manager.instance.navigator.GoBack();
        });
        quickGameBtn.onClick.AddListener(() =>
        {
            Manager.instance.Toastr.Show("Search opponents", 1.5f);
            RaceManager.CreateQuickGame(RaceManager.GameVariant);
        });
    }
}
