/*
 * A scene-wide access point to the pop-ups, the buy-coins panel and the ticker tape. It is set as
 * Instance in Awake, so the PanelManager that woke last wins. Most methods pass straight through
 * to components assigned in the inspector. ShowTickerTapeMessage builds an entry from the staff
 * member, the current date and the player named by dataID, stores it in TickerTapeList and shows
 * it in the ticker text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelManager : MonoBehaviour
{
    public static PanelManager Instance;

    public NotificationPopUp _notificationPopUp;
    public WarningPopUp _warningPopUp;
    public SimpleQuestionPopUp _simpleQuestionPopUp;
    public BasePanel _buyCoinsPanel;
    public Text _tickerTapeText;

    internal readonly List<BasePanel> _history = new List<BasePanel>();

    void Awake()
    {
        Instance = this;
    }

    public void DoNotifiedSave()
    {
        _notificationPopUp.DoNotificationSave();
    }

    public WarningPopUp GetWarningPopUp()
    {
        return _warningPopUp;
    }

    public void ShowSimpleQuestionPopUp(SimpleQuestionPopUp.SimpleQuestions question)
    {
        _simpleQuestionPopUp.ShowQuestion(question);
    }

    public void ShowBuyCoinsPanel()
    {
        _buyCoinsPanel.BringIn();
    }

    public void ShowTickerTapeMessage(Staff staff, TickerTapeEntry.TickerTapePanelType type, Action onClose, string buttonText, int variant, int dataID)
    {
        TickerTapeEntry entry = new TickerTapeEntry();
        entry._type = type;
        entry._staffName = staff.Name;
        entry._buttonText = buttonText;
        entry._variant = variant;
        entry._dataID = dataID;
        entry._date = DateManager.GetDate();
        // PlayerReturnsRehab, the only type: dataID is the player's ID.
        Player player = DataManager.Instance.Players.Find(p => p.PlayerID == dataID);
        // Example: a player with 4 days left gives "… will return from rehab in 4 days".
        entry._message = string.Format("{0} will return from rehab in {1} days", player.PlayerName, player.GetEstimatedDaysLeftUntilRecovery());
        TickerTapeList.Add(entry);
        // The ticker text shows only the newest entry and replaces whatever was there before.
        _tickerTapeText.text = entry._staffName + ": " + entry._message;
    }
}
