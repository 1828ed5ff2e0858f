/// <summary>
/// A BasePanel subclass with no members of its own.
/// </summary>
public class CompetitionDisplay_Panel : BasePanel
{
}
