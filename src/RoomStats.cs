/*
 * Serializable numbers for a room: income range and percentage, fame, stamina and health bonuses,
 * cases required.
 */
using UnityEngine;

[System.Serializable]
public class RoomStats
{

    public int minIncome;
    public int maxIncome;
    public int fame;
    public int percentageIncome;
    public int plusStaminaCounter;
    public int plusHealthCounter;

    public int caseRequired;

}
