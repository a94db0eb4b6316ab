/*
 * Treats the child toggles as a list indexed by child order. Any toggle change raises onChange
 * with that toggle's index and state, and a toggle that is turned on also raises onCkeckTrue.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class SelectList : MonoBehaviour
{
    int value;
    List<Toggle> toggles = new List<Toggle>();
    public event UnityAction<int, bool, Toggle> onChange;
    public event UnityAction<int, Toggle> onCkeckTrue;

    // Start is called before the first frame update
    void Start()
    {
        toggles = base.gameObject.Childs<Toggle>();
        int count = 0;
        foreach (var toggle in toggles)
        {
            int id = count;
            toggle.onValueChanged.AddListener((bool b) => OnClick(id, b, toggle));
            count++;
        }
    }

    void OnClick(int id, bool check, Toggle toggle)
    {
        // value records the last toggle touched, even one that is being switched off.
        this.value = id;
        if (onChange != null) onChange(id, check, toggle);
        if (check)
        {
            if (onCkeckTrue != null) onCkeckTrue(id, toggle);
        }
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int id)
    {
        // Setting isOn raises onValueChanged only when the state actually changes, so the events
        // fire through OnClick unless that toggle was already on.
        toggles.ElementAt(id).isOn = true;
    }
}
