/*
 * Keeps all of the game's mail in one static list. AddMail builds a mail dated from DateManager's
 * current date, gives it the next ID and stores it. Load replaces the list from storage and sets
 * the counter one past the highest loaded ID, so new mail never reuses a loaded ID.
 */
using System.Collections.Generic;
using System.Linq;

public static class MailManager
{
    private static List<Mail> _mail = new List<Mail>();

    public static Mail AddMail(Mail.MailType type, string sender, int daysToExpire, int daysUntilAppear, int clubID, string subject, string body, Player player, int fixtureID, Staff staff, int fixtureID2, int fixtureID3, int value1, int value2)
    {
        Mail mail = new Mail
        {
            _mailID = Mail.s_nextMailID++,
            _type = type,
            _sender = sender,
            _appearDate = DateManager.GetDate().AddDays(daysUntilAppear),
            _clubID = clubID,
            _subject = subject,
            _body = body,
            _playerID = player != null ? player.PlayerID : -1,
            _fixtureID = fixtureID,
            _fixtureID2 = fixtureID2,
            _fixtureID3 = fixtureID3,
            _value1 = value1,
            _value2 = value2
        };
        // Expiry counts from the appear date, not from today: appearing in 2 days with 5 days to
        // expire gives expiry 7 days from now.
        mail._expiryDate = mail._appearDate.AddDays(daysToExpire);
        _mail.Add(mail);
        return mail;
    }

    public static List<Mail> GetMail(bool unreadOnly)
    {
        // With unreadOnly false every mail passes. The result is always a new list.
        return _mail.FindAll(m => !unreadOnly || !m._read);
    }

    public static void Save()
    {
        Utils.SaveList(_mail, "Mail");
    }

    public static void Load()
    {
        _mail = Utils.LoadList<Mail>("Mail");
        Mail.s_nextMailID = _mail.Count == 0 ? 0 : _mail.Max(m => m._mailID) + 1;
    }

    public static void HardReset()
    {
        // The ID counter is left as it is here; Mail.HardReset resets it separately.
        _mail = new List<Mail>();
    }
}
