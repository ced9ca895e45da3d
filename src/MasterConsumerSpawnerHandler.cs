/*
 * Spawns consumers into staffed consumer rooms on a randomized timer. When the timer runs out and
 * at least one consumer room has staff, GenerateConsumer picks a random PatientSO, a random
 * staffed consumer floor and that floor's room. It then rolls VIP status from fame and any
 * marketing booster, instantiates the consumer, flashes that floor's door and cycles its sorting
 * order. The timer restarts on every expiry, whether or not a consumer was made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MasterConsumerSpawnerHandler : MonoBehaviour
{
    // SriptableObject Data
    [SerializeField] SOCacheLoader soCacheLoader;


    FloorDataHandler floorDataHandler;

    // Get local save data
    [SerializeField] Variables variables;
    [SerializeField] SaveLoadData saveLoadData;
    [SerializeField] StaffSaveLoadData staffSaveLoadData;

    // Parent objects
    [SerializeField] GameObject consumerPrefab;

    [SerializeField] GameObject consumerTBDHolder, vipTag;

    private float _timer;

    /// <summary>
    /// Sorting order handed to the next consumer; it cycles through 3 to 9, so newer consumers draw
    /// over older ones until it wraps.
    /// </summary>
    private int _sortingLayerCounter = 3;
    [SerializeField] TopMenuControlHandler topMenuControlHandler;
    [SerializeField] PerksControlHandler perksControlHandler;

    void Start()
    {
        floorDataHandler = GetComponent<FloorDataHandler>();
        // The first spawn waits the full maximum time scaled by the perk multiplier.
        _timer = variables.consumerEnterHospitalTimeMax * perksControlHandler.GetConsumerI();
    }

    // Update is called once per frame
    void Update()
    {
        _timer -= Time.deltaTime;
        if (_timer <= 0)
        {
            if (IsConsumerRoomAvailable())
            {
                GenerateConsumer();
            }

            // Float Random.Range includes both ends; with a minimum of 5, a maximum of 10 and a
            // multiplier of 0.8, the next wait is 4 to 8 seconds.
            _timer = Random.Range(variables.consumerEnterHospitalTimeMin, variables.consumerEnterHospitalTimeMax);
            _timer = _timer * perksControlHandler.GetConsumerI();
        }
    }

    void GenerateConsumer()
    {
        PatientSO[] _consumerSOCache = soCacheLoader.patientSOCache;
        int randomPatientSOIndex = Random.Range(0, _consumerSOCache.Length);
        Consumer newConsumer = new Consumer(_consumerSOCache[randomPatientSOIndex].patientName);

        // Assign consumer GameObject to a floor
        newConsumer.floorNumber = AssignConsumerFloorToGO();

        // Assign consumer GameObject to a game room on the assigned floor
        newConsumer.roomName = saveLoadData.playerData.floors[newConsumer.floorNumber].room.roomName;

        // Determine if consumer go in is a VIP
        DetermineConsumerIsVIP(newConsumer);

        InstantiateConsumerOnFloor(newConsumer, newConsumer.isVIP);
    }

    void DetermineConsumerIsVIP(Consumer newConsumer)
    {
        // Fame is divided by 100 and added as percentage points, so fame 200 with a base chance of
        // 5 gives 7.
        float searchFameValue = SearchRoomFame(newConsumer.floorNumber, false);
        searchFameValue = searchFameValue / 100;
        // Integer arguments make this a whole number from 0 to 99, so a chance of 7 makes 7 of 100
        // rolls VIP.
        float currentRandValue = Random.Range(0, 100);
        float vipChanceToSpawn = variables.chanceToSpawnVIP + searchFameValue;
        var marketingBoosterCounter = saveLoadData.playerData.marketingBoosterCounter;
        // Each consumer spawned uses up one booster charge, VIP or not. The charge is saved at
        // once, 30 points are added to the chance and the booster counter display is refreshed.
        if (marketingBoosterCounter > 0)
        {
            marketingBoosterCounter--;
            saveLoadData.playerData.marketingBoosterCounter = marketingBoosterCounter;
            saveLoadData.SaveData();
            vipChanceToSpawn += 30;
            topMenuControlHandler.UpdateMarketingBoosterCanvasCounter();
        }
        if (currentRandValue < vipChanceToSpawn)
        {
            newConsumer.isVIP = true;
        }
    }

    float SearchRoomFame(int goingToFloorNumber, bool justSearching)
    {
        float fame = 0;
        List<Floor> floors = saveLoadData.playerData.floors;
        // Staff on floor 0 always add to the sum, alongside staff on the target floor.
        fame += SearchStaffFameOn(0);
        //  Search staff fame who is working on that specific floor
        fame += SearchStaffFameOn(goingToFloorNumber);

        //  Search the room fame on that specific floor
        fame += floors[goingToFloorNumber].room.roomStats.fame;
        int goingToFloorUp = goingToFloorNumber + 1;
        //  Search if meeting room is on the floor above
        if (goingToFloorUp < floors.Count && floors[goingToFloorUp].room.roomName == "Meeting Room")
        {
            fame += SearchStaffFameOn(goingToFloorUp);
        }
        //  Search if meeting room is on the floor below

        int goingToFloorDown = goingToFloorNumber - 1;
        if (goingToFloorDown >= 0 && floors[goingToFloorDown].room.roomName == "Meeting Room")
        {
            fame += SearchStaffFameOn(goingToFloorDown);
        }
        //  Fame from the medal the hospital has
        fame += saveLoadData.playerData.miniHospitalFame;

        return fame;
    }

    float SearchStaffFameOn(int goingToFloorNumber)
    {
        float fame = 0;
        List<Staff> staffData = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffData.Count; i++)
        {
            if (staffData[i].floorNumber == goingToFloorNumber)
            {
                fame += staffData[i].staffStats.fame;
            }
        }
        return fame;
    }

    void InstantiateConsumerOnFloor(Consumer newConsumer, bool newIsVIP)
    {
        // Spawn height is the floor number times the floor offset minus 3.4, at x = -1.
        Vector2 newConsumerPosition = new Vector2(-1, newConsumer.floorNumber * ConstVariable._newFloorYOffset - 3 - 0.4f);
        GameObject newConsumerGO = Instantiate(consumerPrefab, newConsumerPosition, Quaternion.identity);
        // Must come before the ConsumerMovementController lookup below, because this call adds
        // that component.
        newConsumerGO.GetComponent<ConsumerDataHolder>().LoadScriptableObjectIntoConsumer(newConsumerGO, newConsumer); // Calls the consumer Scriptable Object customization
        newConsumerGO.transform.parent = consumerTBDHolder.transform;
        newConsumerGO.name = newConsumer.floorNumber.ToString();
        newConsumerGO.GetComponent<ConsumerDataHolder>().isVIP = newIsVIP;
        newConsumerGO.GetComponent<ConsumerMovementController>().toExitHospitalCounter = variables.consumerToExitHospitalCounter;
        StartCoroutine(OpenCloseDoorAnimAtFloor(newConsumer.floorNumber));

        if (newIsVIP == true)
        {
            // The tag is placed 0.5 units above the consumer and parented to it so it moves along.
            Vector2 vipTagPosition = new Vector2(newConsumerGO.transform.position.x, newConsumerGO.transform.position.y + 0.5f);
            GameObject newVIPTag = Instantiate(vipTag, vipTagPosition, Quaternion.identity);
            newVIPTag.GetComponent<SpriteRenderer>().sortingOrder = newConsumerGO.GetComponent<SpriteRenderer>().sortingOrder + 10;
            newVIPTag.name = "VIPTag";
            newVIPTag.transform.parent = newConsumerGO.transform;

        }

        newConsumerGO.GetComponent<SpriteRenderer>().sortingOrder = _sortingLayerCounter;

        _sortingLayerCounter++;
        // After 9 the counter reaches 10 and wraps back to 3.
        if (_sortingLayerCounter >= 10)
        {
            _sortingLayerCounter = 3;
        }
    }

    bool IsConsumerRoomAvailable()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        for (int i = 0; i < floors.Count; i++)
        {
            if (floors[i].room.roomType == RoomType.ConsumerRoom)
            {
                // A room counts as staffed when either of its two staff slots holds a non-zero ID.
                if (floors[i].room.staffID[0] != 0 || floors[i].room.staffID[1] != 0)
                {
                    return true;
                }
            }

        }
        return false;
    }

    int AssignConsumerFloorToGO()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        List<int> consumableFloors = new List<int>();
        for (int i = 0; i < floors.Count; i++)
        {
            if (floors[i].room.roomType == RoomType.ConsumerRoom)
            {
                if (floors[i].room.staffID[0] != 0 || floors[i].room.staffID[1] != 0)
                {
                    consumableFloors.Add(i);
                }
            }
        }

        // Relies on IsConsumerRoomAvailable having found a staffed consumer room; an empty list
        // would make this index throw.
        int rand = Random.Range(0, consumableFloors.Count);
        return consumableFloors[rand];
    }

    IEnumerator OpenCloseDoorAnimAtFloor(int newFloor)
    {
        // Turns on the room's door object, child 4 of child 5, for one second.
        floorDataHandler.rooms[newFloor].transform.GetChild(5).transform.GetChild(4).gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        floorDataHandler.rooms[newFloor].transform.GetChild(5).transform.GetChild(4).gameObject.SetActive(false);

    }
}
