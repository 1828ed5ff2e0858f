using System.Collections.Generic;

public static class MailManager
{
    public static Mail AddMail(Mail.MailType type, string sender, int daysToExpire, int daysUntilAppear, int clubID, string subject, string body, Player player, int fixtureID, Staff staff, int fixtureID2, int fixtureID3, int value1, int value2) { throw new System.NotImplementedException("issue 4"); }
    public static List<Mail> GetMail(bool unreadOnly) { throw new System.NotImplementedException("issue 4"); }
    public static void Save() { throw new System.NotImplementedException("issue 4"); }
    public static void Load() { throw new System.NotImplementedException("issue 4"); }
    public static void HardReset() { throw new System.NotImplementedException("issue 4"); }
}
