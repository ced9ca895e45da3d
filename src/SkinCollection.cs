/*
 * Serializable skin records holding name, type, unlock and equip flags, and prices in money, gems
 * and VIP cards. A list container and a wrapper object around it are used for JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class SkinCollection
{
    //Json Serialize
    public string skinName;
    public SkinType skinType;
    public bool isUnlocked;
    public bool isEquipped;

    //New Value For Cost
    public int moneyCost;
    public int gemCost;
    public int vipCardCost;

    /// <summary>
    /// Leaves every field at its default: null name, false flags and zero costs.
    /// </summary>
    public SkinCollection()
    {

    }

    /// <summary>
    /// Default Initialize
    /// </summary>
    public SkinCollection(string newName, SkinType newSkinType)
    {
        skinName = newName;
        skinType = newSkinType;
        isUnlocked = false;
        isEquipped = false;
    }

    /// <summary>
    /// For Shop Scene Construction UI Usage
    /// </summary>
    public SkinCollection(string newName, SkinType newSkinType, int newMoneyCost, int newGemCost, int newVIPCardCost)
    {
        skinName = newName;
        skinType = newSkinType;
        moneyCost = newMoneyCost;
        gemCost = newGemCost;
        vipCardCost = newVIPCardCost;
        isUnlocked = false;
        isEquipped = false;
    }

    /// <summary>
    /// For Game Scene Loading Data Usage
    /// </summary>
    public SkinCollection(string newName, SkinType newSkinType, bool newIsUnlocked, bool newIsEquipped)
    {
        // Costs are not set here, so records built while loading keep zero costs.
        skinName = newName;
        skinType = newSkinType;
        isUnlocked = newIsUnlocked;
        isEquipped = newIsEquipped;
    }
}

[System.Serializable]
public class SkinCollectionData
{
    public List<SkinCollection> skinCollections;

    public SkinCollectionData()
    {

    }
}

[System.Serializable]
public class SkinCollectionJSONWrapper
{
    /// <summary>
    /// Wraps the data object so the list sits one level inside a JSON object rather than at the top
    /// level.
    /// </summary>
    public SkinCollectionData skinCollectionData;

    public SkinCollectionJSONWrapper()
    {

    }
}
