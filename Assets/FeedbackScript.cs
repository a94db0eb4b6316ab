/*
 * A feedback panel: Start wires the submit button and hides the panel, while Show or ToggleVisible
 * reopen it with the message field focused. Submit checks the trimmed message length before
 * starting the Upload coroutine. Upload posts the topic, message and email as a form, then hides
 * the panel and shows a toast on success or logs the error otherwise. The submit button stays
 * disabled while a request is in flight.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class FeedbackScript : MonoBehaviour
{
    public Dropdown dropdown;
    public InputField input;
    public InputField inputEmail;
    public Button submit;

    bool init;

    void Start()
    {
        submit.onClick.AddListener(Submit);
        Hide();

        gameObject.transform.localPosition = Vector3.zero;
    }

    void Update()
    {
        // Update runs only while the panel is active, so on its first active frame the panel moves
        // to the end of its parent's children.
        if (!init)
        {
            init = true;
            transform.SetAsLastSibling();
        }
    }

    void Submit()
    {
        int topic = dropdown.value;
        string message = input.text.Trim();
        string email = inputEmail.text.Trim();

        // The trimmed message needs at least 10 characters; "too short" has 9, so it gets the
        // toast and the field is refocused.
        if (message.Count() > 9) {
            // Disabled until Upload finishes, so a second click cannot start a parallel request.
            submit.interactable = false;

            StartCoroutine(Upload(topic, message, email));
        }
        else
        {
            Manager.instance.Toastr.Show("Too short message", 1.5f);
            Focus();
        }
    }

    public void Focus()
    {
        input.ActivateInputField();
    }

    IEnumerator Upload(int topic, string message, string email)
    {
        WWWForm form = new WWWForm();
        form.AddField("source", "filler1");
        // Sends the dropdown's option index, not its label text.
        form.AddField("topic", topic);
        form.AddField("message", message);
        form.AddField("email", email);

        UnityWebRequest www = UnityWebRequest.Post("http://feedback.example/api/letters/feedback", form);
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else {
            Hide();
            Debug.Log("Form upload complete!");
            Manager.instance.Toastr.Show("Letter was send!", 1.5f);
        }
        // Either way the form can be sent again; after a failure the text is still in place.
        submit.interactable = true;
        www.Dispose();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.transform.localPosition = Vector3.zero + Vector3.up * 0;

        gameObject.SetActive(true);

        Focus();
    }

    public void OpenSettingsAndShow()
    {
        Manager.instance.SetScreen(GameScreen.SettingsMenu);
        Show();
    }

    public void ToggleVisible()
    {
        // activeSelf reads only this object's own flag, so a hidden parent does not change which
        // branch runs.
        if (!gameObject.activeSelf)
        {
            Show();
        }
        else {
            Hide();
        }
    }
}
