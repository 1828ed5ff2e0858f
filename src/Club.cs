using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class Club
{
    public int ClubID;
    public string ClubName;
    public string Country;
    public int Tier;
    public int TrainingLevel;
    public int YouthLevel;
    public float _rating;
    public int _rank;
    public FinanceController _financeController = new FinanceController();
    [JsonIgnore]
    public SquadController _squadController;
    [JsonIgnore]
    public List<Player> _players = new List<Player>();
    [JsonIgnore]
    public List<Staff> _staff = new List<Staff>();

    public static Club GetClub(int clubID) { throw new System.NotImplementedException("issue 3"); }
    public static void HardReset() { throw new System.NotImplementedException("issue 3"); }
    public void Initialise(bool newGame) { throw new System.NotImplementedException("issue 3"); }
    public void PostInitialisation() { throw new System.NotImplementedException("issue 3"); }
    public float GetClubRating() { throw new System.NotImplementedException("issue 3"); }
    public Staff GetStaffMember(StaffType position) { throw new System.NotImplementedException("issue 3"); }
    public byte[] Serialize() { throw new System.NotImplementedException("issue 3"); }
    public int Deserialize(byte[] data, int offset) { throw new System.NotImplementedException("issue 3"); }
}
