// Paths of the Resources folders the game loads its assets from, and the floor layout constants.
public static class ConstVariable
{
    // Refreshed by SaveLoadData whenever the player data is saved or loaded.
    public static int _totalFloor;

    public const float _newFloorYOffset = 2.4f;
    public const float _newFloorXCoord = 0f;

    public const string _scriptableObjectPathForRoom = "ScriptableObjects/Rooms";
    public const string _scriptableObjectPathForEmployee = "ScriptableObjects/Employees";
    public const string _scriptableObjectPathForPatient = "ScriptableObjects/Patients";
    public const string _scriptableObjectPathForInPatient = "ScriptableObjects/InPatients";
    public const string _scriptableObjectPathForMilestone = "ScriptableObjects/Milestones";
    public const string _scriptableObjectPathForQuest = "ScriptableObjects/Quests";
    public const string _scriptableObjectPathForLetter = "ScriptableObjects/Letters";
    public const string _scriptableObjectPathForSkin = "ScriptableObjects/Skins";

    public const string _spritePathForLiftPatient = "Sprites/LiftPatients";
}
