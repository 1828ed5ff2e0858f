/*
 * Pop-up shown when the user's club lacks funds. On opening it shows the current user's avatar and
 * enables the board-request button only when the club can raise budgets. Each action closes it
 * after acting.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughFundsPopUp : BasePanel
{
	public Avatar avatar;
	public Button boardRequestButton;

	public override void BringIn(bool calledByManager = true)
	{
		base.BringIn(calledByManager);

		if (calledByManager)
		{
			
			Club myClub = GameManager.Instance.GetMyClub();
			avatar.SetFromSeed(DataManager.Instance.CurrentUser.avatar);
			

			if (myClub != null && myClub._financeController.CanIncreaseBudgets() == true)
			{
				boardRequestButton.interactable = true;
			}
			else
			{
				boardRequestButton.interactable = false;
			}
		}
	}

	public void OnRequestFundsFromBoard()
	{
		Club myClub = GameManager.Instance.GetMyClub();
		// The condition is checked again here, so the budget increase is requested only if it
		// still holds when the button is pressed.
		if (myClub != null && myClub._financeController.CanIncreaseBudgets() == true)
		{
			myClub._financeController.RequestAllBudgetsIncrease();
		}

		Dismiss();
	}
	public void OnLocalInvestment()
	{
		StoreManager.Instance.InitiatePurchase("CoinPack3", null);
		Dismiss();
	}

	public void OnGlobalInvestment()
	{
		StoreManager.Instance.InitiatePurchase("CoinPack5", null);
		Dismiss();
	}

	public void OnCancel()
	{
		Dismiss();
	}
}
