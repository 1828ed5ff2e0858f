/*
 * Shows an injured player's details and rehab price, and lets the user buy rehab.
 * ShowInjuredPlayer stores the player and then calls BringIn, which fills the texts from that
 * player. PurchasePressed uses the same stored player, so ShowInjuredPlayer must have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhysioPopUp : BasePanel
{
	public Avatar avatar;
	public Text playerName;
	public Text injury;
	public Text returnDate;
	public Text returnToTrainingIn;
	public Text costText;

	private Player injuredPlayer;

	public override void BringIn(bool calledByManager = true)
	{
		base.BringIn(calledByManager);

		if (calledByManager)
		{
			// With no stored player, the base panel still opens but no text is filled in, so
			// earlier content stays.
			if (injuredPlayer == null)
			{
				return;
			}

			if (avatar != null)
			{
				avatar.SetFromSeed(injuredPlayer._avatarID);
			}

			if (playerName != null)
			{
				playerName.text = injuredPlayer.PlayerName;
			}

			if (injury != null)
			{
				// A negative injury index leaves the injury text unchanged.
				if (injuredPlayer._injuryIndex >= 0)
					injury.text = InjuryData.GetInjuryName(injuredPlayer._injuryIndex);
			}

			if (returnDate != null)
			{
				returnDate.text = string.Format("{0}", injuredPlayer.GetEstimatedDaysLeftUntilRecoveryString());
			}

			if (returnToTrainingIn != null)
			{
				returnToTrainingIn.text = string.Format(I2.Loc.ScriptLocalization.NumDays, injuredPlayer.GetEstimatedDaysLeftUntilRecovery());
			}

			if (costText != null)
			{
				costText.text = StoreManager.GetPlayerRehabPrice(injuredPlayer).ToString();
			}
		}
	}

	public void ShowInjuredPlayer(Player player)
	{
		injuredPlayer = player;
		BringIn();
	}

	public void PurchasePressed()
	{
		int daysLeft = injuredPlayer.GetEstimatedDaysLeftUntilRecovery();
		if (StoreManager.PurchasePlayerRehab(injuredPlayer))
		{
			//check to see if injury is sufficient to warrent a message from physio
			Staff physio = GameManager.Instance.GetMyClub().GetStaffMember(StaffType.Physiotherapist);
			// The physio message only appears when more than 2 days remained, read before the
			// purchase shortens the injury.
			if (physio != null && daysLeft > 2)
			{
				PanelManager.Instance.ShowTickerTapeMessage(physio, TickerTapeEntry.TickerTapePanelType.PlayerReturnsRehab, null,
					I2.Loc.ScriptLocalization.ButtonOkay, 2, injuredPlayer.PlayerID);
			}
			Dismiss();
		}
		else
		{
            // If the purchase fails, this pop-up stays open and the coin shop is shown over it.
            PanelManager.Instance.ShowBuyCoinsPanel();
		}
	}
}
