/*
 * Lists mail that has already arrived, newest first. The list is rebuilt each time the manager
 * brings the panel in and cleared once dismissal completes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MailBox_Panel : BasePanel
{
	public ScrollList _mailList;
	public EmailEntry _mailEntry;

	public int MaxMailDisplay = 50;

	public override void BringIn(bool calledByManager)
	{
		base.BringIn (calledByManager);
		// Only a manager-driven open rebuilds the list.
		if (calledByManager)
		{
			PopulateList ();
		}
	}

	/// <summary>
	/// Gets the mail and fills the list with the newest entries that have already arrived.
	/// </summary>
	public void PopulateList()
	{
		List<Mail> mails = MailManager.GetMail (false);

		//Organize
		mails = mails.OrderBy (m => m._appearDate).ThenBy (m => m._mailID).ToList ();

		_mailList.ClearList (true);
		System.DateTime dateNow = DateManager.GetDate ();
		// Walks back from the newest mail over at most MaxMailDisplay indices. With 60 mails and a
		// limit of 50, i runs from 59 to 10, and mail not yet arrived still uses one of those
		// slots.
		for(int i = mails.Count-1; i >= 0 && i >= mails.Count - MaxMailDisplay; i--)
		{
			if (mails[i]._appearDate <= dateNow)
			{
				EmailEntry newMail = Instantiate (_mailEntry);
				newMail.SetMail (mails [i]);
				_mailList.AddItem (newMail.gameObject);
			}
		}
	}

	public override void DismissCompleteEvent()
	{
		base.DismissCompleteEvent ();
		// Removes the entries so the next open starts from an empty list.
		_mailList.ClearList (true);
	}
}
