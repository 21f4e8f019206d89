/*
 * Holds the static content both scenes build from: placeholder assets, default input actions, the
 * upgrade table and the quest list. Every field is static readonly and initialised once, so both
 * scenes receive the same AudioClip, Texture2D, Material, InputActionReference and Upgrade
 * instances. quests is the exception and builds a new list on each call. The small factories
 * sprite, clip, action, upgrade and quest only fill in fields, so each table reads as one row per
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// What the inspector and the project's assets hold: blank placeholder art and sound, the 35 upgrade
/// assets, the quest list and the input actions with their default bindings. The assets are made
/// once and shared by both scenes, as Unity shares assets.
/// </summary>
static class GameData
{
    /// <summary>
    /// Each call makes a new Sprite, so two objects that ask for the same name get separate
    /// instances that share only the name.
    /// </summary>
    public static Sprite sprite(string name) => new Sprite { name = name };

    /// <summary>
    /// A silent mono clip at 44100 samples per second, not streamed: 0.2 seconds gives 8820 samples
    /// and 8 seconds gives 352800.
    /// </summary>
    public static AudioClip clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>
    /// A blank 64 by 64 texture, named but never drawn into here.
    /// </summary>
    public static readonly Texture2D crossHair = new Texture2D(64, 64) { name = "CrossHair" };
    public static readonly Material damageMaterial = new Material { name = "DonutDamage" };
    /// <summary>
    /// Three distinct clips of equal length, built once and shared by every scene that reads the
    /// list.
    /// </summary>
    public static readonly List<AudioClip> songs = new List<AudioClip> { clip("SongOne", 8f), clip("SongTwo", 8f), clip("SongThree", 8f) };
    public static readonly AudioClip menuSound = clip("MenuClick", 0.2f);

    // The nine remappable actions of the shared action asset, bound as MainMenuControlPlayerPrefs
    // defaults them.
    public static readonly InputActionReference thrustUp = action("UpKeyboard", "<Keyboard>/w");
    public static readonly InputActionReference thrustDown = action("DownKeyboard", "<Keyboard>/s");
    public static readonly InputActionReference thrustLeft = action("LeftKeyboard", "<Keyboard>/a");
    public static readonly InputActionReference thrustRight = action("RightKeyboard", "<Keyboard>/d");
    /// <summary>
    /// The first two ability actions bind the mouse buttons, and the other two and boost bind keys.
    /// </summary>
    public static readonly InputActionReference abilityOne = action("AbilityOne", "<Mouse>/leftButton");
    public static readonly InputActionReference abilityTwo = action("AbilityTwo", "<Mouse>/rightButton");
    public static readonly InputActionReference abilityThree = action("AbilityThree", "<Keyboard>/q");
    public static readonly InputActionReference abilityFour = action("AbilityFour", "<Keyboard>/e");
    public static readonly InputActionReference boost = action("Boost", "<Keyboard>/space");

    /// <summary>
    /// Each action stands alone with a single binding path and is wrapped in a reference, the type
    /// the scripts take for their inspector fields.
    /// </summary>
    static InputActionReference action(string name, string binding) => InputActionReference.Create(new InputAction(name, binding));

    /// <summary>
    /// Builds one row of the upgrade table. Optional arguments default to zero or false, so only
    /// active abilities pass cooldown and damage, and passives set maxUses or singleUse only where
    /// they differ. Rows must keep id equal to their position, 0 to 34, because the table is
    /// indexed by id; a new upgrade goes at the end with id 35. Fractional values such as Sniper's
    /// 0.5 second cooldown and Rapid Shot's 0.5 damage rely on these parameters being float.
    /// </summary>
    static Upgrade upgrade(int id, string name, string description, int cost, int tier, Ability ability,
        float cooldown = 0, float damage = 0, int maxUses = 0, bool singleUse = false) => new Upgrade
    {
        id = id,
        upgradeName = name,
        description = description,
        cost = cost,
        tier = tier,
        ability = ability,
        cooldown = cooldown,
        damage = damage,
        maxUses = maxUses,
        singleUse = singleUse
    };

    /// <summary>
    /// Indexed by id, as UpgradeAssetManager.getUpgradeById maps them.
    /// </summary>
    public static readonly Upgrade[] upgrades =
    {
        upgrade(0, "None", "", 0, 1, Ability.None),
        upgrade(1, "Asteroid Increase", "Asteroids come 30% more often", 500, 1, Ability.Passive),
        upgrade(2, "Shield", "Blocks the next hit", 1000, 1, Ability.Passive),
        upgrade(3, "Asteroid Decrease", "Asteroids come 30% less often", 500, 1, Ability.Passive),
        upgrade(4, "Bomb", "A blast around the ship", 2000, 1, Ability.Bomb, cooldown: 10, damage: 3),
        upgrade(5, "Ramming Armor", "No damage from ramming enemies, slower engine", 3000, 2, Ability.Passive, singleUse: true),
        upgrade(6, "Drop Bomb", "A bomb that goes off on contact", 1500, 1, Ability.DropBomb, cooldown: 5, damage: 3),
        upgrade(7, "Recurring Shield", "Gives a shield when none is held", 4000, 2, Ability.RecurringShield, cooldown: 20),
        upgrade(8, "Laser", "A beam for three seconds", 3000, 2, Ability.Laser, cooldown: 10, damage: 1),
        upgrade(9, "Wall Attack", "A wall that sweeps forward", 2000, 1, Ability.WallAttack, cooldown: 6, damage: 2),
        upgrade(10, "Flak Cannon", "Five short range pellets", 1500, 1, Ability.ShotgunAttack, cooldown: 2, damage: 1),
        upgrade(11, "Sniper", "A single aimed shot", 1000, 1, Ability.SingleShot, cooldown: 0.5f, damage: 1),
        upgrade(12, "Damage Up", "All attacks deal 1 more damage", 500, 1, Ability.Passive),
        upgrade(13, "Max Health Up", "1 more max health", 500, 1, Ability.Passive),
        upgrade(14, "Quest Tier Up", "Harder quests", 1000, 1, Ability.Passive),
        upgrade(15, "Land Mine", "Lay a mine, then set it off", 1500, 2, Ability.LandMine, cooldown: 4, damage: 3),
        upgrade(16, "Detonate", "Sets off every land mine", 0, 1, Ability.DetonateLandMine, cooldown: 1),
        upgrade(17, "Block Chance", "10% chance to block a hit", 1000, 2, Ability.Passive, maxUses: 5),
        upgrade(18, "Nova", "A ring of damage around the ship", 3000, 3, Ability.Nova, cooldown: 12, damage: 3),
        upgrade(19, "Rage", "Double damage dealt and taken for 5 seconds", 2500, 2, Ability.Rage, cooldown: 20),
        upgrade(20, "Refresh", "Readies every other ability", 3000, 3, Ability.Refresh, cooldown: 30),
        upgrade(21, "Absorb", "Hits heal for one second", 2000, 2, Ability.Absorb, cooldown: 8),
        upgrade(22, "Cooldown Reduction", "Abilities recharge 10% faster", 2000, 2, Ability.Passive, maxUses: 5),
        upgrade(23, "Asteroid Smasher", "No damage from asteroids, 1 more from everything else", 2000, 1, Ability.Passive, singleUse: true),
        upgrade(24, "Engine Upgrade", "A faster ship", 1000, 1, Ability.Passive, maxUses: 3),
        upgrade(25, "Shield Bypass", "Shots pass enemy shields for 10 seconds", 2000, 3, Ability.ShieldBypass, cooldown: 20),
        upgrade(26, "Double Multiplier", "Doubles the multiplier for 5 seconds", 3000, 3, Ability.DoubleMulti, cooldown: 20),
        upgrade(27, "Super Shield", "No damage for 3 seconds", 3000, 3, Ability.SuperShield, cooldown: 15),
        upgrade(28, "Boost", "A dash forward", 1000, 1, Ability.Passive, singleUse: true),
        upgrade(29, "Multiplier Rate Up", "The multiplier grows faster", 2000, 2, Ability.Passive),
        upgrade(30, "Quest Reroll Discount", "Quest rerolls cost half", 1000, 1, Ability.Passive, singleUse: true),
        upgrade(31, "Shop Reroll Discount", "Shop rerolls cost half", 1000, 1, Ability.Passive, singleUse: true),
        upgrade(32, "Ship Enlarger", "3 more max health, a bigger ship", 2000, 2, Ability.Passive, maxUses: 2),
        upgrade(33, "Scrap Drop", "Enemies drop scrap 10% more often", 1000, 1, Ability.Passive, maxUses: 3),
        upgrade(34, "Rapid Shot", "Fast weak shots", 2000, 2, Ability.RapidShot, cooldown: 0.15f, damage: 0.5f),
    };

    /// <summary>
    /// Builds one quest. otherReward defaults to empty and maxCompletions to 0; the four quests
    /// with otherReward text carry a reward of -1. Bomber, Laser Master and Sharpshooter pass their
    /// limits of 3, 1 and 5 positionally after otherReward, while Blocker names maxCompletions.
    /// Because quests() is a method, each call returns a new list of new entries, and changes made
    /// by one caller do not reach another. Ids must still run 0 to 12 in list order.
    /// </summary>
    static Quest quest(int id, string name, string description, int reward, int tier, string otherReward = "", int maxCompletions = 0) =>
        new Quest { id = id, questName = name, description = description, reward = reward, tier = tier, otherReward = otherReward, maxCompletions = maxCompletions };

    /// <summary>
    /// Each quest at the index equal to its id, as QuestManager reads them.
    /// </summary>
    public static List<Quest> quests() => new List<Quest>
    {
        quest(0, "Hunter", "Destroy 10 enemies this round", 1000, 1),
        quest(1, "Veteran Hunter", "Destroy 20 enemies this round", 2000, 2),
        quest(2, "Master Hunter", "Destroy 30 enemies this round", 3000, 3),
        quest(3, "Miner", "Destroy 10 asteroids this round", 1000, 1),
        quest(4, "Veteran Miner", "Destroy 20 asteroids this round", 2000, 2),
        quest(5, "Master Miner", "Destroy 30 asteroids this round", 3000, 3),
        quest(6, "Untouchable", "Take no damage this round", -1, 1, "Reward: +1 max health"),
        quest(7, "Perfectionist", "Kill 10 enemies without taking damage", 2500, 2),
        quest(8, "Blocker", "Block 3 attacks this round", 2000, 2, maxCompletions: 3),
        quest(9, "Ace Pilot", "Kill 10 enemies missing at most 3 shots", 3000, 3),
        quest(10, "Bomber", "Kill 3 enemies with the bomb", -1, 2, "Reward: bomb cooldown -1 second", 3),
        quest(11, "Laser Master", "Kill 25 enemies with the laser", -1, 3, "Reward: a second laser", 1),
        quest(12, "Sharpshooter", "Kill 25 enemies with the sniper", -1, 3, "Reward: sniper damage +1", 5),
    };
}
