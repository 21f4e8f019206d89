using System;

/// <summary>
/// One shop upgrade as set in the inspector. A new Upgrade has ability None and marks an empty
/// ability slot.
/// </summary>
[Serializable]
public class Upgrade
{
    public int id;
    public string upgradeName;
    public string description;
    public int cost;
    public int tier;
    public float cooldown;
    public float damage;
    public int maxUses;
    public bool singleUse;
    public Ability ability;
}
