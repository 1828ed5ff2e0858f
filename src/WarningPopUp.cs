/*
 * Sets the title and message texts, then brings the panel in with BringIn.
 */
using UnityEngine.UI;

public class WarningPopUp : BasePanel
{
    public Text _titleText;
    public Text _messageText;

    public void ShowWarning(string title, string message, int type)
    {
        _titleText.text = title;
        _messageText.text = message;
        BringIn();
    }
}
