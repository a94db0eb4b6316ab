/*
 * Small helpers over Unity objects: they list a game object's direct children or those children's
 * components, hide an object, start an animator state, append to a sequence and register an
 * EventTrigger callback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public static class ExtensionMethods
{
    public static List<GameObject> Childs(this GameObject gameObject)
    {
        List<GameObject> childs = new List<GameObject>();
        // Direct children only, in sibling order; grandchildren are not included.
        for (int i = 0; i < gameObject.transform.childCount; i++) childs.Add(gameObject.transform.GetChild(i).gameObject);
        return childs;
    }

    /// <summary>
    /// The T of each direct child that has one.
    /// </summary>
    public static List<T> Childs<T>(this GameObject gameObject)
    {
        return gameObject.Childs().Select(s => s.GetComponent<T>()).Where(s => s != null).ToList();
    }

    public static void Hide(this Component component)
    {
        component.gameObject.SetActive(false);
    }

    public static void Ani(this GameObject gameObject, string state)
    {
        gameObject.GetComponent<Animator>().Play(state);
    }

    public static IEnumerable<T> Push<T>(this IEnumerable<T> items, T item)
    {
        // Returns a new lazy sequence and leaves items unchanged.
        return items.Concat(new T[] { item });
    }

    public static void AddTrigger(this EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> callback)
    {
        // Each call adds a new entry, so registering one type twice runs the callback twice.
        EventTrigger.Entry entry = new EventTrigger.Entry() { eventID = type };
        entry.callback.AddListener(callback);
        trigger.triggers.Add(entry);
    }
}
