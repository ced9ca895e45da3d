/*
 * Defines the editor asset for one milestone: its name, a multi-line description, and the reward
 * granted when it is achieved.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Milestone", menuName = "Milestone")]
public class MilestoneSO : ScriptableObject
{
    public string milestoneName;

    [TextArea(15, 20)]
    public string milestoneDescription;

    public Reward reward;
}

[System.Serializable]
public class Reward
{
    public RoomBlueprint blueprint;
    public int blueprintTicket;
    public int staffTicket;
    public int money;
    public int gem;
}
