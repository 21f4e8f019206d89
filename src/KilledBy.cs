/// <summary>
/// What dealt the killing blow, for the per-weapon kill counts.
/// </summary>
public enum KilledBy
{
    Unknown,
    Bomb,
    Laser,
    Sniper
}
