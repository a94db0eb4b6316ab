using UnityEngine;

/// <summary>
/// Marks where the local player starts on the board.
/// </summary>
public class PlayerPositionIndicator : MonoBehaviour
{
    public void Show(Vector3 position)
    {
        transform.localPosition = position;
        gameObject.SetActive(true);
    }
}
