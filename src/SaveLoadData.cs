/*
 * Owns the player's save. On enable it chooses a folder by platform, moves a file left under the
 * older name to the current one, then either builds a starting save or loads the stored JSON into
 * playerData. After either path it makes sure the Ultimate Break Room and Computer Room blueprints
 * are present, appending them when missing. Other components change playerData in place and call
 * SaveData, which rewrites the whole file and refreshes ConstVariable._totalFloor; the overload
 * with a floor index first edits that floor's room.
 */
using System.IO;
using UnityEngine;
public class SaveLoadData : MonoBehaviour
{
    private string path, newPath;
    private string fileName = "PlayerData.json";
    
    public PlayerData playerData = new PlayerData();

    private void Awake()
    {
        // On desktop the save folder sits under the data path and is created here, before OnEnable
        // writes into it; CreateDirectory does nothing when the folder already exists.
        if(!SystemDistributionController.isMobile)
        {
            Directory.CreateDirectory(Application.dataPath + "/zBinaries"); 
        }    
    }

    private void OnEnable() 
    {
        if(SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;     
            newPath = Application.persistentDataPath + "/" + ".Shader15"; 

            if(File.Exists(path))
            {
                File.Move(path, newPath);    
            }
        }
        else if(!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;     
            newPath = Application.dataPath + "/zBinaries/"  + ".Shader15";

            if(File.Exists(path))
            {
                File.Move(path, newPath);    
            }
        }
        
        // With no file at newPath a new save is built and written; otherwise the stored data
        // replaces the default playerData.
        if (!File.Exists(newPath)) //if the file doesn't exist 
        {
            //initialize the playerData
            CreateNewSaveFile();
        }
        else
        {
            LoadData();
        }

        // Runs after both branches, so older saves gain these two blueprints; for a new save they
        // are added only in memory, after CreateNewSaveFile has already written the file, and
        // reach disk on the next SaveData.
        bool containUltimateBreakRoom = false;
        for(int i = 0; i < playerData.roomBlueprint.Count; i++)
        {
            if(playerData.roomBlueprint[i].blueprintName == "Ultimate Break Room")
            {
                containUltimateBreakRoom = true;
                break;
            }
        }
        if(!containUltimateBreakRoom)
        {
            playerData.roomBlueprint.Add(new RoomBlueprint("Ultimate Break Room", RoomRarity.Gold, RoomType.UtilityRoom, 0, 5));       
        }


        bool containComputerRoom = false;
        for(int i = 0; i < playerData.roomBlueprint.Count; i++)
        {
            if(playerData.roomBlueprint[i].blueprintName == "Computer Room")
            {
                containComputerRoom = true;
                break;
            }
        }
        if(!containComputerRoom)
        {
            playerData.roomBlueprint.Add(new RoomBlueprint("Computer Room", RoomRarity.Gold, RoomType.UtilityRoom, 0, 5));       
        }
    }        

    private void CreateNewSaveFile()
    {  
        Floor playerInitialFloorOne = new Floor(Floor.level ,new Room("EmptyFloor", RoomType.None, false)); //Represents the the first room
        Floor playerInitialFloorTwo = new Floor(Floor.level ,new Room("EmptyFloor", RoomType.None, false));
        Floor playerInitialConstructionFloor = new Floor(Floor.level, new Room("Construction", RoomType.None, false));

        // The list index is the floor number used elsewhere, for example SaveData's
        // floorIndexSelected, so floors 0 and 1 start empty and floor 2 is the construction floor.
        playerData.floors.Add(playerInitialFloorOne);
        playerData.floors.Add(playerInitialFloorTwo);
        //Create a floor that represent construction floor
        playerData.floors.Add(playerInitialConstructionFloor);

        // Starting values: no currencies, a floor price of 10000 and 52 staff slots, with both
        // volumes at 1.
        playerData.floorPrice = 10000;
        playerData.money = 0;
        playerData.gem = 0; 
        playerData.staffTicket = 0;
        playerData.blueprintTicket = 0;
        
        playerData.staffSlots = 52;

        playerData.sfxVolume = 1;
        playerData.bgmVolume = 1;


        InitializeBlueprintData(playerData);

        SaveData();
    }

    private void InitializeBlueprintData(PlayerData playerData)
    {        
        // Reception is added first with its own values, then each room type is walked through
        // bronze, silver and gold, so the blueprint list is ordered by type and then by rarity.
        playerData.roomBlueprint.Add(new RoomBlueprint("Reception", RoomRarity.Bronze, RoomType.MedicalFacility, 3, 3));
        
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.MedicalFacility, RoomRarity.Bronze);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.MedicalFacility, RoomRarity.Silver);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.MedicalFacility, RoomRarity.Gold);

        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.ConsumerRoom, RoomRarity.Bronze);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.ConsumerRoom, RoomRarity.Silver);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.ConsumerRoom, RoomRarity.Gold);

        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.UtilityRoom, RoomRarity.Bronze);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.UtilityRoom, RoomRarity.Silver);
        LoopThroughBlueprintResourceAndAddToPlayerData(RoomType.UtilityRoom, RoomRarity.Gold);
    }

    /// <summary>
    /// Reloads every RoomSO from Resources on each of the nine calls and adds those matching the
    /// type and rarity, with 0 and the asset's costToBuild as the last two arguments. Reception,
    /// Ultimate Break Room and Computer Room are skipped because they are added elsewhere, which
    /// keeps each from appearing twice.
    /// </summary>
    private void LoopThroughBlueprintResourceAndAddToPlayerData(RoomType newRoomType, RoomRarity newRoomRarity)
    {
        RoomSO[] rooms = Resources.LoadAll<RoomSO>(ConstVariable._scriptableObjectPathForRoom);

        for(int i = 0; i < rooms.Length; i++)
        {
            if(rooms[i].roomType == newRoomType && rooms[i].roomRarity == newRoomRarity && rooms[i].roomName != "Reception" && rooms[i].roomName != "Ultimate Break Room" && rooms[i].roomName != "Computer Room")
            {
                playerData.roomBlueprint.Add(new RoomBlueprint(rooms[i].roomName, rooms[i].roomRarity, rooms[i].roomType, 0, rooms[i].costToBuild));     
            }
        }
    }    

  

    public void SaveData()
    {
        //condense player data into a Json string
        //second parameter of toJson method indicates use pretty print or not
        PlayerJsonWrapper wrapper = new PlayerJsonWrapper() { playerData = playerData };
        string jsonPlayerData = JsonUtility.ToJson(wrapper, true);

        File.WriteAllText(newPath, jsonPlayerData); //write that Json string to a file
        //UPDATE TOTALFLOOR WHEN SAVE IS BEING EXECUTED.
        ConstVariable._totalFloor = playerData.floors.Count;
    }

    /// <summary>
    /// floorIndexSelected indexes playerData.floors directly, so it must lie between 0 and Count -
    /// 1 or the List indexer throws before anything is saved; the room's name, type and occupancy
    /// are replaced, then the whole save is written.
    /// </summary>
    public void SaveData(int floorIndexSelected, string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        playerData.floors[floorIndexSelected].room.roomName = newRoomName;
        playerData.floors[floorIndexSelected].room.roomType = newRoomType;
        playerData.floors[floorIndexSelected].room.isOccupied = newIsOccupied;

        SaveData();
    }

    private void LoadData()
    {
        try
        {
            //load string of Json data back into an object
            if (File.Exists(newPath))
            {
                string jsonPlayerData = File.ReadAllText(newPath);
                PlayerJsonWrapper wrapper = JsonUtility.FromJson<PlayerJsonWrapper>(jsonPlayerData);
                //Copy this into this specific object.
                playerData = wrapper.playerData;
                ConstVariable._totalFloor = playerData.floors.Count;
            }
            
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            // If reading or parsing throws, the error is logged and the file is copied to a .bak
            // beside it, replacing any earlier backup; playerData keeps its prior value, and the
            // blueprint check in OnEnable still runs on it.
            File.Copy(newPath, newPath + ".bak", true);
        }


    }

    public PlayerData GetPlayerData()
    {
        return playerData;
    }
}
