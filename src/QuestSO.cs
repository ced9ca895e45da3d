using UnityEngine;

// Scriptable Object to store data about quests
[CreateAssetMenu(fileName = "New Quest", menuName = "Quest")]
public class QuestSO : ScriptableObject
{
    public string questName;

    [TextArea(15, 20)]
    public string questDescription;

    public Sprite questItem;

    public string roomName;
}
