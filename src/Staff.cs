/*
 * Staff is one staff member record. ClubID also marks lifecycle states: IncrementClubID steps
 * negative IDs down until 0, and SetClub writes a club's ID, or 0 for none. Serialize and
 * Deserialize use one fixed field order.
 */
using System;
using System.IO;

public class Staff
{
    public string Name;
    public string Nationality;
    public DateTime DateOfBirth;
    public int ClubID;
    public StaffType Position;

    public void IncrementClubID()
    {
        // -1..-4 step one further down; -4 wraps to 0, free for reuse.
        if (ClubID < 0 && ClubID > -5)
        {
            // Example: -1 becomes -2, and -4 becomes 0. A value of -5 or any non-negative ID stays
            // unchanged.
            ClubID = ClubID == -4 ? 0 : ClubID - 1;
        }
    }

    public void SetClub(Club club)
    {
        // A null club gives 0, the same value IncrementClubID ends on.
        ClubID = club == null ? 0 : club.ClubID;
    }

    public byte[] Serialize()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(Name);
        writer.Write(Nationality);
        writer.Write(DateOfBirth.ToBinary());
        writer.Write(ClubID);
        writer.Write((int)Position);
        return stream.ToArray();
    }

    public int Deserialize(byte[] data, int offset)
    {
        // The stream starts at offset, and the return value adds offset back to its position.
        BinaryReader reader = new BinaryReader(new MemoryStream(data, offset, data.Length - offset));
        Name = reader.ReadString();
        Nationality = reader.ReadString();
        DateOfBirth = DateTime.FromBinary(reader.ReadInt64());
        ClubID = reader.ReadInt32();
        Position = (StaffType)reader.ReadInt32();
        return offset + (int)reader.BaseStream.Position;
    }
}
