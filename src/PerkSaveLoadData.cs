using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Perk
{
    public PerkID perkID;
    public string perkName;
    public bool isUnlocked;
}

[System.Serializable]
public class PerkData
{
    public bool isAllUnlocked;
    public List<Perk> perks = new List<Perk>();
}
