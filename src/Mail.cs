/*
 * Mail is one inbox message: its type, sender, appear and expiry dates, read flag, and IDs and
 * values whose meaning depends on the type. IDs come from a shared static counter, which HardReset
 * sets back to zero.
 */
using System;

public class Mail
{
    public enum MailType
    {
        Friendlies,
        Fixtures
    }

    // The next _mailID; MailManager.Load moves it past the loaded mail.
    internal static int s_nextMailID = 0;

    /// <summary>
    /// Unique as long as every mail takes its ID from s_nextMailID.
    /// </summary>
    public int _mailID;
    public MailType _type;
    public string _sender;
    public DateTime _appearDate;
    public DateTime _expiryDate;
    public bool _read;
    public int _clubID;
    public string _subject;
    public string _body;
    public int _playerID;
    public int _fixtureID;
    public int _fixtureID2;
    public int _fixtureID3;
    public int _value1;
    public int _value2;

    public static void HardReset()
    {
        s_nextMailID = 0;
    }
}
