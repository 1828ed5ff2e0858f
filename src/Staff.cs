using System;

public class Staff
{
    public string Name;
    public string Nationality;
    public DateTime DateOfBirth;
    public int ClubID;
    public StaffType Position;
    public int Wage;

    public void IncrementClubID() { throw new System.NotImplementedException("issue 3"); }
    public void SetClub(Club club) { throw new System.NotImplementedException("issue 3"); }
    public byte[] Serialize() { throw new System.NotImplementedException("issue 3"); }
    public int Deserialize(byte[] data, int offset) { throw new System.NotImplementedException("issue 3"); }
}
