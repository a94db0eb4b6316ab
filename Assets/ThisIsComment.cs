using UnityEngine;

/// <summary>
/// Holds editor notes in the Inspector and has no runtime behaviour.
/// </summary>
public class ThisIsComment : MonoBehaviour
{
    [TextArea]
    public string Notes = "Comment Here.";

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
