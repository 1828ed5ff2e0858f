/*
 * Shows a club's name on an optional Text and keeps a reference to that club.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClubBadge : MonoBehaviour
{
    public Text _nameText;
    public Club _club;

    public void SetBadge(Club club)
    {
        _club = club;
        if (_nameText != null)
        {
            _nameText.text = club.ClubName;
        }
    }
}
