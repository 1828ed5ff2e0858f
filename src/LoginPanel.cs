/// <summary>
/// A BasePanel subclass that adds no fields or methods.
/// </summary>
public class LoginPanel : BasePanel
{
}
