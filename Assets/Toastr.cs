using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message over every screen for a while.
/// </summary>
public class Toastr : MonoBehaviour
{
    public GameObject panel;
    public Text text;
    float hideTime;

    public void Show(string message, float seconds)
    {
        text.text = message;
        panel.SetActive(true);
        hideTime = Time.time + seconds;
    }

    void Update()
    {
        if (panel.activeSelf && Time.time >= hideTime) panel.SetActive(false);
    }
}
