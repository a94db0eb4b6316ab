using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A filled circle with a value and a label.
/// </summary>
public class Component_CircleIndicator : MonoBehaviour
{
    public Text valueText;
    public Text labelText;
    public Image circle;

    public void SetInfo(string value, string label, float fill)
    {
        valueText.text = value;
        labelText.text = label;
        circle.fillAmount = fill;
    }
}
