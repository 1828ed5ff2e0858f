using System;

public class Mail
{
    public enum MailType
    {
        Friendlies,
        Fixtures
    }

    public int _mailID;
    public MailType _type;
    public string _sender;
    public DateTime _appearDate;
    public DateTime _expiryDate;
    public bool _read;

    public static void HardReset() { throw new System.NotImplementedException("issue 4"); }
}
