/*
 * Shows a panel of emoji images and spawns an animated toast of a chosen emoji on one of two
 * canvases. The toast is destroyed when its animator signals a state exit. The image's position
 * among the panel's Image children is reported through events. Start records the panel's full
 * size, which Show restores later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;


public class Emojis : MonoBehaviour
{
    public GameObject emojiToastPrefab;
    public GameObject canvas;
    public GameObject canvasPlayer2;

    float defaultWidth;
    float defaultHeight;

    RectTransform rect;

    private Manager manager { get { return Manager.instance; } }

    public event Action<int> OnEmojiPush;
    public event Action<int> OnEmojiClick;

    void Start()
    {
        rect = gameObject.GetComponent<RectTransform>();

        defaultWidth = rect.rect.width;
        defaultHeight = rect.rect.height;
    }

    bool isOpen = true;

    public void ClickEmoji(Image image)
    {
        var sideIsFirstPlayer = Manager.instance.game.IsMyPlayerSideLeft;
        PushEmoji(image, sideIsFirstPlayer);

        if (OnEmojiClick != null)
        {
            // The index is the image's position among the Image children, which is the same
            // numbering that PushEmoji(int) uses to look it up.
            var index = gameObject.Childs<Image>().FindIndex(s => s == image);
            OnEmojiClick(index);
        }
        Hide();
    }

    private void Emojis_EOnStateExit(GameObject obj)
    {
        Destroy(obj);
    }

    public void PushEmoji(Image image, bool sideIsFirstPlayer = true)
    {
        GameObject emojiGo = Instantiate(emojiToastPrefab, sideIsFirstPlayer ? canvas.transform : canvasPlayer2.transform);
        emojiGo.GetComponent<SpriteRenderer>().sprite = image.sprite;
        emojiGo.GetComponent<SpriteRenderer>().color = image.color;
        emojiGo.transform.localEulerAngles = new Vector3(0, 180, 0);

        emojiGo.Ani("jump");

        // Each toast subscribes its own cleanup, so it is destroyed when the animator behaviour
        // signals a state exit.
        emojiGo.GetComponent<Animator>().GetBehaviour<AfterStateMachine>().EOnStateExit += Emojis_EOnStateExit;

        if (OnEmojiPush != null)
        {
            var index = gameObject.Childs<Image>().FindIndex(s => s == image);
            OnEmojiPush(index);
        }
    }

    public void PushEmoji(int index, bool sideIsFirstPlayer = true)
    {
        var childs = gameObject.Childs<Image>();
        // An out-of-range index, such as -1, returns without pushing anything.
        if (index < 0 || index >= childs.Count)
        {
            return;
        }

        var image = childs[index];
        PushEmoji(image, sideIsFirstPlayer);
    }

    public void TogglePanel()
    {
        // Hide sets the width to 110, so any larger width counts as open. For example, a width of
        // 300 hides the panel and a width of 110 shows it.
        if (rect.rect.width > 110)
            Hide();
        else
            Show();
    }

    public void Hide()
    {
        // The collapsed panel sits at the parent's bottom-left corner and measures 110 by 100.
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 110);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 100);
        isOpen = false;
    }

    public void Show()
    {
        // Restores the size captured in Start.
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, defaultWidth);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, defaultHeight);

        isOpen = true;
    }


}
