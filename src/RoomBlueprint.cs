/*
 * Serializable record of one owned blueprint: its name, rarity, room type, how many are held and
 * the cost to build it.
 */
using UnityEngine;


[System.Serializable]
public class RoomBlueprint
{
    /// <summary>
    /// Leaves every field at its default: a null name, and zero for the enums, amount and cost.
    /// </summary>
    public RoomBlueprint() { }

    public RoomBlueprint(string newBlueprintName, RoomRarity newRoomRarity, RoomType newRoomType, int newBlueprintAmount, int newCostToBuild)
    {
        this.blueprintName = newBlueprintName;
        this.roomRarity = newRoomRarity;
        this.roomType = newRoomType;
        this.blueprintAmount = newBlueprintAmount;
        this.costToBuild = newCostToBuild;

    }
    public string blueprintName;
    public RoomRarity roomRarity;
    public RoomType roomType;
    public int blueprintAmount;

    public int costToBuild;
}
