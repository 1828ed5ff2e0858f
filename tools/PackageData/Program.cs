/*
 * Generates the three packaged binary files that a first start copies: clubs, players and staff.
 * Clubs are built one at a time, and each adds its squad and staff to the shared static lists, so
 * a PlayerID is always its position in Players. The free pools are built after the clubs. Each
 * file is the plain concatenation of every record's serialised bytes. Every value comes from one
 * seeded Random used in a fixed order, so adding, removing or reordering a call changes every
 * value after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

// One country, two tiers of 8 clubs with full squads and all seven staff posts, and a pool of
// free players and staff at ClubID 0 to -4 for recycling. Seeded, so every run writes the same files.
static class Program
{
    static readonly Random R = new Random(1);
    static readonly DateTime Start = new DateTime(2017, 6, 7);
    static readonly string[] Surnames = { "King", "Smith", "Jones", "Taylor", "Brown", "Wilson", "Evans", "Walker", "Wright", "Hughes", "Green", "Hall" };
    static readonly string[] Nations = { "English", "Scottish", "Welsh", "Irish" };
    static readonly string[] Towns = { "Ashford", "Brampton", "Carlow", "Dunmore", "Elmstead", "Fairby", "Grantham", "Holbrook" };
    static readonly List<Player> Players = new List<Player>();
    static readonly List<Staff> Staff = new List<Staff>();

    static string Name() { return (char)('A' + R.Next(26)) + "." + Surnames[R.Next(Surnames.Length)]; }
    /// <summary>
    /// Starts maxAge + 1 years back and adds up to 365 × (range) − 1 days. For 18 to 34 that is 35
    /// years back plus 0 to 6204 days, giving an age of roughly 18 to 34 at Start.
    /// </summary>
    static DateTime Born(int minAge, int maxAge) { return Start.AddYears(-maxAge - 1).AddDays(R.Next(365 * (maxAge - minAge + 1))); }

    static Player AddPlayer(int clubID, PlayerRole role, int potential)
    {
        // PlayerID is the count before the add, so IDs run 0, 1, 2 and so on in creation order.
        Player p = new Player { PlayerID = (short)Players.Count, PlayerName = Name(), Nationality = Nations[R.Next(Nations.Length)], ClubID = clubID,
            Potential = potential, Role = role, DateOfBirth = Born(18, 34), _avatarID = R.Next() };
        Players.Add(p);
        return p;
    }

    static void AddStaff(int clubID, StaffType post)
    {
        Staff.Add(new Staff { Name = Name(), Nationality = Nations[R.Next(Nations.Length)], DateOfBirth = Born(35, 64), ClubID = clubID, Position = post });
    }

    static void Main(string[] args)
    {
        // With no argument, the folder is found relative to this source file through Here, not
        // through the working directory.
        string dir = args.Length > 0 ? args[0] : Path.Combine(Here(), "../../assets");
        // Eighteen roles: 2 goalkeepers, 6 defenders, 6 midfielders and 4 forwards, one player
        // each.
        PlayerRole[] squad = { PlayerRole.GoalKeeper, PlayerRole.GoalKeeper, PlayerRole.Defender, PlayerRole.Defender, PlayerRole.Defender, PlayerRole.Defender, PlayerRole.Defender, PlayerRole.Defender,
            PlayerRole.Midfielder, PlayerRole.Midfielder, PlayerRole.Midfielder, PlayerRole.Midfielder, PlayerRole.Midfielder, PlayerRole.Midfielder, PlayerRole.Forward, PlayerRole.Forward, PlayerRole.Forward, PlayerRole.Forward };
        List<Club> clubs = new List<Club>();
        for (int id = 1; id <= 16; id++)
        {
            int tier = id <= 8 ? 1 : 2;
            // IDs 1 to 8 are tier 1 with " United" and IDs 9 to 16 are tier 2 with " City",
            // sharing the eight towns. The levels fall in 3 to 5 for tier 1 and 2 to 4 for tier 2.
            Club club = new Club { ClubID = id, ClubName = Towns[(id - 1) % 8] + (tier == 1 ? " United" : " City"), Country = "England", Tier = tier, TrainingLevel = 4 - tier + R.Next(3), YouthLevel = 4 - tier + R.Next(3) };
            // Strength falls with tier and club index: club 1 gets 70 and club 16 gets 53.
            // Potentials vary from it by -8 to +8.
            int strength = 80 - 10 * tier - (id - 1) % 8;
            foreach (PlayerRole role in squad)
            {
                club._players.Add(AddPlayer(id, role, strength + R.Next(-8, 9)));
            }
            new SquadController(club).VerifyWages();
            club.PostInitialisation();
            for (int post = 0; post < 7; post++)
            {
                AddStaff(id, (StaffType)post);
            }
            // Weekly figures for the last week, season totals for about 30 to 50 weeks.
            FinanceController money = club._financeController;
            money.Balance = (3 - tier) * 5000000L + R.Next(1000000);
            money._transferBudget = money.Balance / 2;
            money._wageBudget = money.Balance / 10;
            foreach (var field in typeof(FinanceController).GetFields().Where(f => f.Name.StartsWith("_lw")))
            {
                long week = (3 - tier) * R.Next(5, 50) * 1000L;
                field.SetValue(money, week);
                // Each _lw field gets a weekly figure, and the _net field with the same suffix
                // gets 30 to 49 times it. For example, tier 1 with 20 gives 40,000 and then, times
                // 40, 1,600,000.
                typeof(FinanceController).GetField("_net" + field.Name.Substring(3)).SetValue(money, week * R.Next(30, 50));
            }
            clubs.Add(club);
        }
        // ClubIDs 0 down to -4 each get 40 players with role values 1 to 4 and potential 40 to 84,
        // plus 14 staff, two per post.
        for (int clubID = 0; clubID >= -4; clubID--)
        {
            for (int i = 0; i < 40; i++)
            {
                AddPlayer(clubID, (PlayerRole)R.Next(1, 5), R.Next(40, 85));
            }
            for (int i = 0; i < 14; i++)
            {
                AddStaff(clubID, (StaffType)(i % 7));
            }
        }
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, "ClubsBinary.csd"), clubs.SelectMany(c => c.Serialize()).ToArray());
        File.WriteAllBytes(Path.Combine(dir, "PlayerBinary.csd"), Players.SelectMany(p => p.Serialize()).ToArray());
        File.WriteAllBytes(Path.Combine(dir, "StaffBinary.csd"), Staff.SelectMany(s => s.Serialize()).ToArray());
        Console.WriteLine("Wrote " + clubs.Count + " clubs, " + Players.Count + " players, " + Staff.Count + " staff to " + Path.GetFullPath(dir));
    }

    /// <summary>
    /// CallerFilePath fills the default with this source file's path, so the result is the tool's
    /// source folder.
    /// </summary>
    static string Here([CallerFilePath] string path = "") { return Path.GetDirectoryName(path); }
}
