/// <summary>
/// Holds a fixed table of six injuries, each with a name and a healing rate, and returns a name by
/// index. Any index outside 0 to 5, including -1, throws IndexOutOfRangeException.
/// </summary>
public static class InjuryData
{
    static readonly Injury[] s_injuries =
    {
        new Injury { _name = "Bruised Ankle", _healingRate = 1f },
        new Injury { _name = "Hamstring Strain", _healingRate = 0.5f },
        new Injury { _name = "Groin Strain", _healingRate = 0.5f },
        new Injury { _name = "Calf Tear", _healingRate = 0.3f },
        new Injury { _name = "Broken Metatarsal", _healingRate = 0.1f },
        new Injury { _name = "Cruciate Ligament Rupture", _healingRate = 0.05f }
    };

    public static string GetInjuryName(int index)
    {
        return s_injuries[index]._name;
    }
}
