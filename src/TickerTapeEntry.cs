/*
 * One stored ticker-tape message: its type, staff name, text, button label, variant, data ID and
 * date.
 */
using System;

public class TickerTapeEntry
{
    public enum TickerTapePanelType
    {
        PlayerReturnsRehab
    }

    public TickerTapePanelType _type;
    public string _staffName;
    public string _message;
    public string _buttonText;
    public int _variant;
    public int _dataID;
    public DateTime _date;
}
