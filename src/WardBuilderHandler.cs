/*
 * Builds rooms on the selected floor and stacks new construction floors under this object.
 * BuildRoom passes room data to the selected entry of WardDataHandler.rooms, while
 * ExtendAndBuildEmptyFloor empties that floor and then instantiates, registers and labels a new
 * one. wardDataHandler is cached in Start, so floors can be added only after Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class WardBuilderHandler : MonoBehaviour
{
    WardDataHandler wardDataHandler;
    private void Start()
    {
        wardDataHandler = GetComponent<WardDataHandler>();
    }
    public void BuildRoom(string newRoomName, RoomType newRoomType, bool newIsOccupied)//Builds a room
    {
        int currentSelectedFloorIndex = FloorDataHandler.currentFloorSelected;//The selected floor keeps track of the room you build
        // currentFloorSelected must be a valid index into rooms, or the list lookup throws.
        WardRoomDataHandler wardRoomDataHandler = GetComponent<WardDataHandler>().rooms[currentSelectedFloorIndex].GetComponent<WardRoomDataHandler>();
        //Takes the selected room and adds all its new changeable data
        wardRoomDataHandler.UpdateRoomDataDuringGameRunning(newRoomName, newRoomType, newIsOccupied);
    }
    public void ExtendAndBuildEmptyFloor()
    {
        BuildRoom("EmptyFloor", RoomType.None, false);
        CreateNewConstructionFloorAndAssignToRoomsList();   
    }
    public void CreateNewConstructionFloorAndAssignToRoomsList()//Split into several methods: create the new floor -> add the floor to the list -> create the new floor's data -> update the floor type.
    {
        GameObject newFloor = InstantiateAndAssignNewFloorToParent();

        // The floor is added only after it is named and positioned, because both of those steps
        // use the old count.
        wardDataHandler.rooms.Add(newFloor);

        wardDataHandler.CreateNewFloor();

        newFloor.GetComponent<WardRoomDataHandler>().UpdateFloorUIValue("Construction");
    }
    GameObject InstantiateAndAssignNewFloorToParent()
    {
        // Height scales with the floor count before the new floor is added: with 3 floors, y = 3 *
        // _newFloorYOffset - 3.
        Vector3 startPosition = new Vector3(-4.86f, (ConstVariable._newFloorYOffset * wardDataHandler.rooms.Count)-3, 0);//Ceiling: initial floor + offset
        GameObject newFloor = Instantiate(wardDataHandler.GetConstructionFloorPrefab(), startPosition, Quaternion.identity);//Quaternion: rotation
        newFloor.name = wardDataHandler.rooms.Count.ToString();//Takes the ever-growing floor count, so the floor built is the current one
        newFloor.transform.parent = this.gameObject.transform;
        return newFloor;
    }
}

/// <summary>
/// Serializable so Unity can store the floor price and ward list.
/// </summary>
[System.Serializable]
public class WardData
{
    public int floorPrice;//Initial
    public List<Ward> wards = new List<Ward>();
}
