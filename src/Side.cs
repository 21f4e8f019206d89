/// <summary>
/// Screen edge an enemy enters from.
/// </summary>
public enum Side
{
    Top,
    Bottom,
    Left,
    Right
}
