/*
 * User holds the player's profile: avatar, last save date, reputation, game date, chosen club,
 * coins and coaching level. Serialize and Deserialize store the fields in one fixed binary order,
 * while LoadUser reads the JSON form from User.txt and passes it to a callback.
 */
using System;
using System.IO;
using Newtonsoft.Json;

public class User
{
    public int avatar;
    public string lastSaveDate;
    public float reputation;
    public DateTime gameDate;
    /// <summary>
    /// -1 means no club; GameManager.GetMyClub treats any negative value the same way.
    /// </summary>
    public int club = -1;
    public int _coins;
    public int _coachingLevel;

    public int GetCoinBalance()
    {
        return _coins;
    }

    public void OverrideCoinBalance(int coins)
    {
        _coins = coins;
    }

    public void AddCoins(int coins)
    {
        _coins += coins;
    }

    public bool SpendCoins(int coins)
    {
        // When the balance is short nothing changes: 30 coins cannot pay 35, but can pay exactly
        // 30.
        if (_coins < coins)
        {
            return false;
        }
        _coins -= coins;
        return true;
    }

    public int GetCoachingLevel()
    {
        return _coachingLevel;
    }

    public void Initialise()
    {
        // Every member is saved, so a loaded user has nothing to rebuild.
    }

    public byte[] Serialize()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(avatar);
        // A null save date is written as empty, so it reads back as an empty string, not null.
        writer.Write(lastSaveDate ?? string.Empty);
        writer.Write(reputation);
        writer.Write(gameDate.ToBinary());
        writer.Write(club);
        writer.Write(_coins);
        writer.Write(_coachingLevel);
        return stream.ToArray();
    }

    /// <summary>
    /// Reads from the start of data in the same order Serialize writes. Unlike the other record
    /// types, it takes no offset and returns no end position.
    /// </summary>
    public void Deserialize(byte[] data)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(data));
        avatar = reader.ReadInt32();
        lastSaveDate = reader.ReadString();
        reputation = reader.ReadSingle();
        gameDate = DateTime.FromBinary(reader.ReadInt64());
        club = reader.ReadInt32();
        _coins = reader.ReadInt32();
        _coachingLevel = reader.ReadInt32();
    }

    /// <summary>
    /// Reads User.txt, as SaveClassObjectList writes it, from DataManager's current folder. An unreadable file throws.
    /// </summary>
    public static void LoadUser(Action<User> callback)
    {
        // DeserializeObject returns null for a blank file or a literal null, and the ?? then
        // throws. The callback runs before LoadUser returns.
        callback(JsonConvert.DeserializeObject<User>(File.ReadAllText(DataManager.Instance.GlobalFilePath + "User.txt"))
            ?? throw new InvalidDataException("User.txt is empty"));
    }
}
