/*
 * Shows a pop-up that dismisses itself after a delay. For a save, it shows a saving message, waits
 * half a second, saves the game, then swaps in a saved message and restarts its timer.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class NotificationPopUp : BasePanel
{
	public Text titleText;
	public Text messageText;
	
	float timeOnScreen;
	bool saveOnNotification;

	public override void BringIn(bool calledByManager = true)
	{
		base.BringIn(calledByManager);
		// A bring-in with calledByManager false keeps the elapsed time.
		if(calledByManager)
			timeOnScreen = 0;
	}

	public void SetMessageText(string newtitleText, string newMessageText)
	{
		titleText.text = newtitleText;
		messageText.text = newMessageText;
	}

	public void DoNotificationSave()
	{
		SetMessageText(ScriptLocalization.SavingGame,string.Empty);
		saveOnNotification = true;
		BringIn();
	}

	public override void Update()
	{
		float timeToStay;
		if(saveOnNotification)
			timeToStay = 0.5f;
		else
			timeToStay = 1.5f;

		timeOnScreen += Time.deltaTime;

		if (timeOnScreen > timeToStay)
		{
			if (saveOnNotification)
			{
				saveOnNotification = false;
				DataManager.Instance.SaveGame();
				SetMessageText(ScriptLocalization.GameSaved,string.Empty);
				// Restarting here, with the flag already cleared, gives the saved message the full
				// 1.5 seconds.
				timeOnScreen = 0f;
			}
			else
				Dismiss();
		}
	}
}
