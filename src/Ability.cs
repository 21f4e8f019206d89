/// <summary>
/// What an upgrade does when its slot is used. None is the default value, so a new Upgrade is an
/// empty slot; Passive upgrades never take a slot.
/// </summary>
public enum Ability
{
    None,
    SingleShot,
    RapidShot,
    TripleShot,
    ShotgunAttack,
    Bomb,
    DropBomb,
    LandMine,
    DetonateLandMine,
    Laser,
    WallAttack,
    Nova,
    RecurringShield,
    Rage,
    Refresh,
    Absorb,
    ShieldBypass,
    DoubleMulti,
    SuperShield,
    Passive
}
