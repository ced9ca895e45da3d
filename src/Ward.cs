using UnityEngine;

// A room of the patients' ward: it holds the same data as a room of the mini hospital.
[System.Serializable]
public class Ward : Room
{
    public Ward(string newName, RoomType newType, bool newIsOccupied) : base(newName, newType, newIsOccupied)
    {
    }
}
