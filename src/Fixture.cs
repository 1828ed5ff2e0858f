/*
 * Fixture is one scheduled match: its competition, the IDs of its two clubs, its date, whether it
 * was played, and the score. Initialise turns Team1ID and Team2ID into home and away Club objects
 * through Club.GetClub. Those links are not saved, so a loaded fixture needs Initialise again.
 */
using System;
using System.IO;
using Newtonsoft.Json;

public class Fixture
{
    public int GameID;
    public string CompetitionID;
    public int Team1ID;
    public int Team2ID;
    public DateTime _matchDate;
    public bool _played;
    public int _homeScore;
    public int _awayScore;
    [JsonIgnore]
    public Club _homeTeam;
    [JsonIgnore]
    public Club _awayTeam;

    public void Initialise()
    {
        _homeTeam = Club.GetClub(Team1ID);
        _awayTeam = Club.GetClub(Team2ID);
    }

    public byte[] Serialize()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(GameID);
        writer.Write(CompetitionID);
        writer.Write(Team1ID);
        writer.Write(Team2ID);
        // ToBinary keeps the DateTime's Kind along with its ticks, and FromBinary below restores
        // both.
        writer.Write(_matchDate.ToBinary());
        writer.Write(_played);
        writer.Write(_homeScore);
        writer.Write(_awayScore);
        return stream.ToArray();
    }

    public int Deserialize(byte[] data, int offset)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(data, offset, data.Length - offset));
        GameID = reader.ReadInt32();
        CompetitionID = reader.ReadString();
        Team1ID = reader.ReadInt32();
        Team2ID = reader.ReadInt32();
        _matchDate = DateTime.FromBinary(reader.ReadInt64());
        _played = reader.ReadBoolean();
        _homeScore = reader.ReadInt32();
        _awayScore = reader.ReadInt32();
        // The reader's stream starts at offset, so offset is added back to give the absolute end
        // of the record.
        return offset + (int)reader.BaseStream.Position;
    }
}
