/// <summary>
/// The device the player last used.
/// </summary>
public enum InputMethod
{
    Mouse,
    Controller
}
