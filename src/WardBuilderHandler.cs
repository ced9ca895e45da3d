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
    public void BuildRoom(string newRoomName, RoomType newRoomType, bool newIsOccupied)//è¿™ä¸ªå‡½æ•°ç”¨äºå»ºé€ æˆ¿é—´
    {
        int currentSelectedFloorIndex = FloorDataHandler.currentFloorSelected;//é€‰ä¸­çš„æ¥¼å±‚ä¼šè·Ÿè¸ªå‡ºä½ æ‰€å»ºé€ çš„æˆ¿å±‹
        // currentFloorSelected must be a valid index into rooms, or the list lookup throws.
        WardRoomDataHandler wardRoomDataHandler = GetComponent<WardDataHandler>().rooms[currentSelectedFloorIndex].GetComponent<WardRoomDataHandler>();
        //è¯¥ç±»è·å–å½“å‰é€‰æ‹©çš„æˆ¿é—´å¹¶æ·»åŠ æ‰€æœ‰æ–°çš„å¯å˜æ›´æ•°æ®
        wardRoomDataHandler.UpdateRoomDataDuringGameRunning(newRoomName, newRoomType, newIsOccupied);
    }
    public void ExtendAndBuildEmptyFloor()
    {
        BuildRoom("EmptyFloor", RoomType.None, false);
        CreateNewConstructionFloorAndAssignToRoomsList();   
    }
    public void CreateNewConstructionFloorAndAssignToRoomsList()//æŠ½è±¡è¯¥æ–¹æ³•æˆå¤šä¸ªæ–¹æ³•.åˆ›å»ºæ–°çš„æ¥¼å±‚ -ã€‹åˆ†é…ä¸€ä¸ªæ¥¼å±‚åˆ°ä¸€ä¸ªå­—ç¬¦ä¸²æ•°ç»„ä¸­ -> åˆ›å»ºæ–°æ¥¼å±‚çš„æ•°æ® -> æ›´æ–°æ¥¼å±‚ç±»åˆ«.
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
        Vector3 startPosition = new Vector3(-4.86f, (ConstVariable._newFloorYOffset * wardDataHandler.rooms.Count)-3, 0);//å¤©èŠ±æ¿  åˆå§‹  åœ°æ¿+åç§»è·
        GameObject newFloor = Instantiate(wardDataHandler.GetConstructionFloorPrefab(), startPosition, Quaternion.identity);//Quaternionå››å…ƒæ•°
        newFloor.name = wardDataHandler.rooms.Count.ToString();//åŠ¨æ€çš„è·å¾—  ä¸æ–­åœ°å¢åŠ çš„æ¥¼å±‚çš„æ•°é‡.ä¿è¯å»ºé€ é€ çš„æ˜¯å½“å‰çš„å±‚æ•°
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
    public int floorPrice;//åˆå§‹
    public List<Ward> wards = new List<Ward>();
}
