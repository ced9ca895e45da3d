/*
 * Serializable state for one room: its name, type, rank and occupancy, integer ID slots for staff,
 * patients and quests, and four furniture entries. The two filled constructors set rank 1 and the
 * same slot counts, and differ only in whether isOccupied is passed in.
 */
using UnityEngine;


[System.Serializable]
public class Room
{
    /// <summary>
    /// Leaves every array and roomStats null, and roomName at "EmptyFloor".
    /// </summary>
    public Room() { }

    // EmptyRoom
    public Room(string newName, RoomType newType)
    {
        roomName = newName;
        rank = 1;
        roomType = newType;

        staffID_MaintenanceRoom = 0;
        // New int arrays hold zeros, so every ID slot starts at 0.
        staffID = new int[2];
        patientID = new int[3];
        questID = new int[2];

        furnitures = new Furniture[] {
            new Furniture(),
            new Furniture(),
            new Furniture(),
            new Furniture()
        }; ;
    }

    public Room(string newName, RoomType newType, bool newIsOccupied)
    {
        roomName = newName;
        rank = 1;
        roomType = newType;
        isOccupied = newIsOccupied;


        staffID_MaintenanceRoom = 0;
        staffID = new int[2];
        questID = new int[2];
        patientID = new int[3];

        furnitures = new Furniture[] { 
            new Furniture(),
            new Furniture(),
            new Furniture(),
            new Furniture()
        };

    }

    public string roomName = "EmptyFloor";
    public RoomType roomType;
    public int rank;
    public bool isOccupied;

    public int staffID_MaintenanceRoom;
    public int[] staffID;
    public int[] patientID;
    public int[] questID;
    public Furniture[] furnitures;

    public RoomStats roomStats;
}
