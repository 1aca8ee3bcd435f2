/*
 * Shows a message on a panel and passes the yes/no answer to a one-shot callback: ShowSelectDialog
 * stores it and opens the panel, and either button closes the panel and calls it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A yes/no dialog: its panel's Yes and No buttons call OnYesClick and OnNoClick.
/// </summary>
public class DialogManager : Singleton<DialogManager> {

    public GameObject Panel;
    public Text Message;

    private System.Action<bool> m_callback;

    public void ShowSelectDialog(string message, System.Action<bool> callback) {
        Message.text = message;
        m_callback = callback;
        Panel.SetActive(true);
    }

    public void OnYesClick() {
        Close(true);
    }

    public void OnNoClick() {
        Close(false);
    }

    private void Close(bool isYes) {
        Panel.SetActive(false);
        // Clearing before the call lets the callback open a new dialog without losing that
        // dialog's callback.
        System.Action<bool> callback = m_callback;
        m_callback = null;
        if (callback != null) {
            callback(isYes);
        }
    }
}
