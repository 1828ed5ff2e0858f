/*
 * Fills one mail list row from a Mail, writing the sender and the appear date into whichever Text
 * fields are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmailEntry : MonoBehaviour
{
    public Text _senderText;
    public Text _dateText;
    public Mail _mail;

    public void SetMail(Mail mail)
    {
        _mail = mail;
        if (_senderText != null)
        {
            _senderText.text = mail._sender;
        }
        if (_dateText != null)
        {
            // The date shows the day, the short month name and a four-digit year, in DataManager's
            // culture.
            _dateText.text = mail._appearDate.ToString("d MMM yyyy", DataManager.DateCulture);
        }
    }
}
