/// <summary>
/// Staff roles. Staff saves the value as an int, so their order is part of the save format.
/// </summary>
public enum StaffType
{
    Manager,
    AssistantManager,
    Coach,
    CommercialManager,
    Physiotherapist,
    Scout,
    AcademyManager
}
