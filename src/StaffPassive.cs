/*
 * Serializable staff passive bonus holding percentage and raw stat boosts, room-type percentages
 * and an equipped flag.
 */
using UnityEngine;

[System.Serializable]
public class StaffPassive
{
    public StaffStats staffStatsPercentage;
    public StaffStats staffStatsRawAmount;
    public int consultationPercentage;
    public int wardRoomPercentage;
    public int consumerPercentage;
    public bool isEquipped;

    /// <summary>
    /// Stat objects start non-null so the generators can set a single field directly.
    /// </summary>
    public StaffPassive()
    {
        staffStatsPercentage = new StaffStats();
        staffStatsRawAmount = new StaffStats();

        consultationPercentage = 0;
        wardRoomPercentage = 0;
        consumerPercentage = 0;
    }
}
