/*
 * Turns the children of group into a row of clickable variants and tracks the chosen one by its
 * child index. UpdateVariants gives each child a click trigger that carries its index. A click, or
 * an assignment to Value, goes through SetValue, which stores the index, raises OnValueChange and
 * moves selector under the chosen child. Start must run before Value is assigned from outside,
 * because the index lookup reads the variant list that Start fills.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.EventSystems;
public class HorizontalSelector : MonoBehaviour
{
    [Header("Objects")]
    public GameObject group;
    public GameObject selector;
    AudioControl audio;

    [Header("Audio")]
    public AudioClip audio_onClick;

    [Header("Value")]
    public int startValue = 0;
    int value;
    public int Value {
        get { return value; }
        set { SetValue(value); }
    }
    public event UnityAction<int> OnValueChange;


    private List<GameObject> variant = new List<GameObject>();


    // Start is called before the first frame update
    void Start()
    {
        UpdateVariants();
        audio = GetComponent<AudioControl>();
        SetValue(startValue);
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    //Переинициализация префабов вариантов
    void UpdateVariants()
    {
        variant.Clear();
        variant=group.Childs();
        int variantCount = 0;
        foreach (var item in variant)
        {
            if (item.GetComponent<EventTrigger>() == null)
            {
                item.AddComponent<EventTrigger>();
            }
            var evClick = item.GetComponent<EventTrigger>();
            // The counter is copied so each click handler keeps its own index; capturing
            // variantCount directly would give every handler the final count.
            int id = variantCount;

            evClick.AddTrigger(EventTriggerType.PointerClick, (e) => OnVariantClick(id, item));
            variantCount++;
        }
    }

    void OnVariantClick(int id, GameObject prefab)
    {
        SetValue(id, prefab);
        if (audio_onClick != null && audio != null)
        {
            audio.PlayClip(audio_onClick);
        }
    }

    void SetValue(int id)
    {
        SetValue(id, GetPrefabById(id));
    }

    /// <summary>
    /// OnValueChange fires on every call, even for an unchanged index. It also fires before the
    /// null check, so listeners hear the change even when no child object is passed.
    /// </summary>
    void SetValue(int id, GameObject prefab)
    {
        value = id;
        if (OnValueChange != null) OnValueChange(id);
        if (prefab == null) return;
        Vector3 pos = base.transform.localPosition;
        Vector3 posv = prefab.transform.localPosition;
        // Only x follows the chosen child; y is fixed at -45 and z comes from this object's own
        // local position.
        selector.transform.localPosition = new Vector3(posv.x, -45, pos.z);
    }


    public GameObject GetPrefabById(int id)
    {
        return variant.ElementAt(id);
    }
}
