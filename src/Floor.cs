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
        // A new floor has no stats until a room is built on it
        if (room.roomStats == null) room.roomStats = new RoomStats();
    }
}
