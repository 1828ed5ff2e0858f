/*
 * Club holds one club's stored data and its live links to players, staff and squad. Initialise
 * takes the club's players and staff from DataManager's lists and registers the club in the static
 * map that GetClub reads first, and PostInitialisation then rates the club from those players, so
 * it must come after Initialise. Serialize and Deserialize write and read a fixed binary record
 * that ends with the FinanceController's own record. The JsonIgnore fields are rebuilt by
 * Initialise and are never saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

public class Club
{
    public int ClubID;
    public string ClubName;
    public string Country;
    public int Tier;
    public int TrainingLevel;
    public int YouthLevel;
    /// <summary>
    /// Mean Potential of the players held in _players, set by PostInitialisation; a club with no
    /// players rates 0.
    /// </summary>
    public float _rating;
    /// <summary>
    /// 1-based position by rating among all clubs, written by CompetitionManager.UpdateClubRanks.
    /// </summary>
    public int _rank;
    public FinanceController _financeController = new FinanceController();
    [JsonIgnore]
    public SquadController _squadController;
    [JsonIgnore]
    public List<Player> _players = new List<Player>();
    [JsonIgnore]
    public List<Staff> _staff = new List<Staff>();

    /// <summary>
    /// Filled by Initialise and emptied by HardReset; a second club with the same ID replaces the
    /// first.
    /// </summary>
    static Dictionary<int, Club> s_clubs = new Dictionary<int, Club>();

    /// <summary>
    /// Clubs not yet initialised are looked up in DataManager's list, because fixtures are loaded first.
    /// </summary>
    public static Club GetClub(int clubID)
    {
        Club club;
        // An ID that is neither registered nor in DataManager's list gives null.
        return s_clubs.TryGetValue(clubID, out club) ? club : DataManager.Instance.Clubs.Find(c => c.ClubID == clubID);
    }

    public static void HardReset()
    {
        s_clubs.Clear();
    }

    public void Initialise(bool newGame)
    {
        _players = DataManager.Instance.Players.FindAll(p => p.ClubID == ClubID);
        _staff = DataManager.Instance.Staff.FindAll(s => s.ClubID == ClubID);
        _squadController = new SquadController(this);
        s_clubs[ClubID] = this;
    }

    public void PostInitialisation()
    {
        // Example: potentials 60, 70 and 80 give 70. Players are only counted if they were in
        // _players when Initialise ran.
        _rating = _players.Count > 0 ? (float)_players.Average(p => p.Potential) : 0f;
    }

    public float GetClubRating()
    {
        return _rating;
    }

    public Staff GetStaffMember(StaffType position)
    {
        return _staff.Find(s => s.Position == position);
    }

    public byte[] Serialize()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(ClubID);
        writer.Write(ClubName);
        writer.Write(Country);
        writer.Write(Tier);
        writer.Write(TrainingLevel);
        writer.Write(YouthLevel);
        writer.Write(_rating);
        writer.Write(_rank);
        // The finance bytes are written raw, with no length before them, so Deserialize must read
        // them straight after _rank.
        writer.Write(_financeController.Serialize());
        return stream.ToArray();
    }

    public int Deserialize(byte[] data, int offset)
    {
        // This stream starts at offset, so its Position is relative to the record's start.
        BinaryReader reader = new BinaryReader(new MemoryStream(data, offset, data.Length - offset));
        ClubID = reader.ReadInt32();
        ClubName = reader.ReadString();
        Country = reader.ReadString();
        Tier = reader.ReadInt32();
        TrainingLevel = reader.ReadInt32();
        YouthLevel = reader.ReadInt32();
        _rating = reader.ReadSingle();
        _rank = reader.ReadInt32();
        // FinanceController.Deserialize reports an absolute position, so this returns the offset
        // just past the whole club record.
        return _financeController.Deserialize(data, offset + (int)reader.BaseStream.Position);
    }
}
