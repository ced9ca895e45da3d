using UnityEngine;

[System.Serializable]
public class Floor
{
    public static int level;

    public Room room;

    public Floor(int newLevel, Room newRoom)
    {
        level = newLevel;
        room = newRoom;
    }
}
