using System;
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

    public void Initialise() { throw new System.NotImplementedException("issue 3"); }
    public byte[] Serialize() { throw new System.NotImplementedException("issue 3"); }
    public int Deserialize(byte[] data, int offset) { throw new System.NotImplementedException("issue 3"); }
}
