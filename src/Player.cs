/*
 * Player is one player record. ClubID also marks lifecycle states, set by GenerateAsNewPlayer and
 * stepped by IncrementClubID. Injury state is an index into InjuryData plus a return date,
 * measured against DateManager's date. Serialize and Deserialize write and read every field in one
 * fixed order.
 */
using System;
using System.IO;

public class Player
{
    /// <summary>
    /// A short, so it takes two bytes in the record and its values stop at 32,767.
    /// </summary>
    public short PlayerID;
    public string PlayerName;
    public string Nationality;
    public int ClubID;
    public int Potential;
    public PlayerRole Role;
    public DateTime DateOfBirth;
    public int Wage;
    public int _avatarID;
    /// <summary>
    /// -1 means not injured.
    /// </summary>
    public int _injuryIndex = -1;
    public DateTime _injuryReturnDate;

    /// <summary>
    /// Makes the record a new 16 to 18 year old and takes it out of the empty pool (ClubID -5: free agent).
    /// </summary>
    public void GenerateAsNewPlayer(int potential, PlayerRole role, bool youthPlayer)
    {
        ClubID = -5;
        Potential = potential;
        Role = role;
        // Birth falls 16 years before today, minus 0 to 1094 days, because Range's int maximum is
        // exclusive. The age in whole years is therefore 16, 17 or 18.
        DateOfBirth = DateManager.GetDate().AddYears(-16).AddDays(-UnityEngine.Random.Range(0, 1095));
        _avatarID = UnityEngine.Random.Range(0, int.MaxValue);
        // Clears any injury left on the record.
        _injuryIndex = -1;
    }

    public void IncrementClubID()
    {
        // -1..-4 step one further down; -4 wraps to 0, an empty record ready for reuse.
        if (ClubID < 0 && ClubID > -5)
        {
            // Example: -2 becomes -3, and -4 becomes 0. A value of -5 and all non-negative IDs
            // stay unchanged.
            ClubID = ClubID == -4 ? 0 : ClubID - 1;
        }
    }

    public int GetEstimatedDaysLeftUntilRecovery()
    {
        // Counts whole calendar days, ignoring the time of day, and never goes below 0. A return
        // date three days after today gives 3, and an uninjured player gives 0.
        return _injuryIndex < 0 ? 0 : Math.Max(0, (_injuryReturnDate.Date - DateManager.GetDate().Date).Days);
    }

    public string GetEstimatedDaysLeftUntilRecoveryString()
    {
        // Returns the formatted return date itself, not a number of days.
        return _injuryReturnDate.ToString("d MMM yyyy", DataManager.DateCulture);
    }

    public byte[] Serialize()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(PlayerID);
        writer.Write(PlayerName);
        writer.Write(Nationality);
        writer.Write(ClubID);
        writer.Write(Potential);
        writer.Write((int)Role);
        writer.Write(DateOfBirth.ToBinary());
        writer.Write(Wage);
        writer.Write(_avatarID);
        writer.Write(_injuryIndex);
        writer.Write(_injuryReturnDate.ToBinary());
        return stream.ToArray();
    }

    public int Deserialize(byte[] data, int offset)
    {
        // The stream starts at offset, so offset is added back to the returned position.
        BinaryReader reader = new BinaryReader(new MemoryStream(data, offset, data.Length - offset));
        PlayerID = reader.ReadInt16();
        PlayerName = reader.ReadString();
        Nationality = reader.ReadString();
        ClubID = reader.ReadInt32();
        Potential = reader.ReadInt32();
        Role = (PlayerRole)reader.ReadInt32();
        DateOfBirth = DateTime.FromBinary(reader.ReadInt64());
        Wage = reader.ReadInt32();
        _avatarID = reader.ReadInt32();
        _injuryIndex = reader.ReadInt32();
        _injuryReturnDate = DateTime.FromBinary(reader.ReadInt64());
        return offset + (int)reader.BaseStream.Position;
    }
}
