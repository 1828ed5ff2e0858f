using System;

public class Player
{
    public short PlayerID;
    public string PlayerName;
    public string Nationality;
    public int ClubID;
    public int Potential;
    public PlayerRole Role;
    public DateTime DateOfBirth;
    public int Wage;
    public int _avatarID;
    public int _injuryIndex = -1;
    public DateTime _injuryReturnDate;

    public void GenerateAsNewPlayer(int potential, PlayerRole role, bool youthPlayer) { throw new System.NotImplementedException("issue 3"); }
    public void IncrementClubID() { throw new System.NotImplementedException("issue 3"); }
    public int GetEstimatedDaysLeftUntilRecovery() { throw new System.NotImplementedException("issue 3"); }
    public string GetEstimatedDaysLeftUntilRecoveryString() { throw new System.NotImplementedException("issue 3"); }
    public byte[] Serialize() { throw new System.NotImplementedException("issue 3"); }
    public int Deserialize(byte[] data, int offset) { throw new System.NotImplementedException("issue 3"); }
}
