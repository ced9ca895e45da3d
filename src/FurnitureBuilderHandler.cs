/*
 * Creates furniture sprites inside floor rooms in two ways: all at once from saved data, or one at
 * a time as a transparent, animated placeholder with a delivery man sent to it. Both paths use the
 * same placement. The position is the room's spawn point, raised by a fixed offset per floor
 * number, and the object is parented under child 1 of the floor object. Floor numbers come from
 * parsing GameObject names, so floor objects must be named with integers. The static
 * FloorDataHandler.currentFloorSelected decides which floor the delivery man and the lighting
 * refresh use.
 */
using UnityEngine;

public class FurnitureBuilderHandler : MonoBehaviour
{
    [SerializeField] private GameObject deliveryManPrefab;
    [SerializeField] private GameObject TBDDeliveryManHolder;
    [SerializeField] private RuntimeAnimatorController spawnFurnitureAnimator;
    [SerializeField] private SoundManager soundManager;

    /// <summary>
    /// Cached in Start and read only by SpawnDeliveryMan, so Start must have run before a
    /// placeholder is placed; the other methods fetch the component on each call.
    /// </summary>
    private FloorDataHandler floorDataHandler;

    /// <summary>
    /// Sorting order for the next delivery man, cycling through 4, 5 and 6.
    /// </summary>
    private int deliveryManSortingOrder = 4;

    private void Start()
    {
        floorDataHandler = GetComponent<FloorDataHandler>();
    }

    /// <summary>
    /// Walks each saved floor i alongside rooms[i] and spawns every furniture slot j marked isBuild
    /// in the save. Each one uses the spawn point and sprite at the same index j in that room's
    /// RoomSO. The save and the RoomSO furniture arrays must therefore line up by index, and j also
    /// becomes the object's name and sorting order.
    /// </summary>
    public void InstantiateFurnitureUponStartingGame()
    {
        PlayerData playerData = GetComponent<FloorDataHandler>().saveLoadData.playerData;
        for (int i = 0; i < playerData.floors.Count; i++)
        {
            var currentGO = GetComponent<FloorDataHandler>().rooms[i];
            var roomDataHandler = GetComponent<FloorDataHandler>().rooms[i].GetComponent<RoomDataHandler>();
            for (int j = 0; j < playerData.floors[i].room.furnitures.Length; j++)
            {
                if (playerData.floors[i].room.furnitures[j].isBuild)
                {
                    var furnitureData = roomDataHandler.room.furnitures[j];
                    InstantiateGameobjectIntoGameScene(j, furnitureData.spawnPoint, furnitureData.furnitureSprite, currentGO);

                }
            }
        }
    }

    /// <summary>
    /// Builds the furniture at once, then re-runs the lighting occupancy check for the currently
    /// selected floor.
    /// </summary>
    public void InstantiateFurniture(int newName, Vector2 newPosition, Sprite newSprite, FurniturePosition furniturePosition, GameObject currentFloorSelectedGO)
    {
        InstantiateGameobjectIntoGameScene(newName, newPosition, newSprite, currentFloorSelectedGO);
        GetComponent<FloorDataHandler>().CheckRoomOccupancyForLightingSwitches(FloorDataHandler.currentFloorSelected);
    }

    private static void InstantiateGameobjectIntoGameScene(int newName, Vector2 newPosition, Sprite newSprite, GameObject currentFloorSelectedGO)
    {
        //Instiatitate Furniture Items
        GameObject newFurniture = new GameObject(newName.ToString());

        //Attach Furniture Components
        newFurniture.AddComponent<SpriteRenderer>();

        //Assign Sprite
        newFurniture.GetComponent<SpriteRenderer>().sprite = newSprite;

        //Sorting Order
        newFurniture.GetComponent<SpriteRenderer>().sortingLayerName = "Furniture";
        newFurniture.GetComponent<SpriteRenderer>().sortingOrder = newName;

        //Assign Position - Use furnitureSO to Assign Designated Furniture into Room Spawn Point

        var furnitureYAxis = newPosition.y + ConstVariable._newFloorYOffset * int.Parse(currentFloorSelectedGO.name);
        // Example: a spawn point at y = 2 on the floor object named "3" ends at y = 2 + 3 *
        // _newFloorYOffset, with x unchanged. Setting the world position before parenting works
        // because assigning Transform.parent keeps the world position.
        newFurniture.transform.position = new Vector2(newPosition.x, furnitureYAxis);

        //Parent Furniture into FurnitureHolder Gameobject
        newFurniture.transform.parent = currentFloorSelectedGO.transform.GetChild(1);


    }

    /// <summary>
    /// Same placement as InstantiateGameobjectIntoGameScene, but the object also gets an Animator
    /// and starts transparent, and a delivery man is spawned that targets it.
    /// </summary>
    public void PlaceFurnitureGOPlaceholder(int newName, Vector2 newPosition, Sprite newSprite, FurniturePosition furniturePosition, GameObject currentFloorSelectedGO)
    {
        //Instiatitate Furniture Items
        GameObject newFurniture = new GameObject(newName.ToString());

        //Attach Furniture Components
        newFurniture.AddComponent<Animator>();
        newFurniture.GetComponent<Animator>().runtimeAnimatorController = spawnFurnitureAnimator;

        newFurniture.AddComponent<SpriteRenderer>();
        newFurniture.GetComponent<SpriteRenderer>().sprite = newSprite;
        // Alpha 0 hides the sprite at creation; this method never raises it.
        newFurniture.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        newFurniture.GetComponent<SpriteRenderer>().sortingLayerName = "Furniture";
        newFurniture.GetComponent<SpriteRenderer>().sortingOrder = newName;

        //Assign Position - Use furnitureSO to Assign Designated Furniture into Room Spawn Point
        var furnitureYAxis = newPosition.y + ConstVariable._newFloorYOffset * int.Parse(currentFloorSelectedGO.name);
        newFurniture.transform.position = new Vector2(newPosition.x, furnitureYAxis);

        //Parent Furniture into FurnitureHolder Gameobject
        newFurniture.transform.parent = currentFloorSelectedGO.transform.GetChild(1);

        var deliveryMan = SpawnDeliveryMan(newFurniture);
        deliveryMan.GetComponent<SpriteRenderer>().sortingOrder = deliveryManSortingOrder;
        // Trace: 4 is used, then 5, then 6, and the increment to 7 wraps back to 4.
        deliveryManSortingOrder++;
        if (deliveryManSortingOrder >= 7)
        {
            deliveryManSortingOrder = 4;
        }
    }

    /// <summary>
    /// Spawns at child 0 of child 2 of the selected floor, then hands the movement controller its
    /// target position and object, return point, floor, save data, holder and sound manager.
    /// </summary>
    private GameObject SpawnDeliveryMan(GameObject newFurniture)
    {
        var spawnPoint = GetComponent<FloorDataHandler>().rooms[FloorDataHandler.currentFloorSelected].transform.GetChild(2).gameObject.transform.GetChild(0).position;

        var newDeliveryMan = Instantiate(deliveryManPrefab, spawnPoint, Quaternion.identity);
        newDeliveryMan.name = FloorDataHandler.currentFloorSelected.ToString();
        newDeliveryMan.transform.SetParent(TBDDeliveryManHolder.transform);

        var deliveryManMovementController = newDeliveryMan.GetComponent<DeliveryManMovementController>();
        deliveryManMovementController.furniturePosition = newFurniture.transform.position;
        deliveryManMovementController.spawnPosition = spawnPoint;
        deliveryManMovementController.furnitureGO = newFurniture;
        // Captured at spawn time, so selecting another floor later does not redirect this delivery
        // man.
        deliveryManMovementController.floorToDeliver = FloorDataHandler.currentFloorSelected;
        deliveryManMovementController.saveLoadData = GetComponent<FloorDataHandler>().saveLoadData;
        deliveryManMovementController.deliveryManHolder = TBDDeliveryManHolder;
        deliveryManMovementController.soundManager = soundManager;
        deliveryManMovementController.SetHopsitalType(HospitalType.MiniHospital);

        //Enable Hospital Entrance While Delivery Man Is On This Floor
        floorDataHandler.rooms[deliveryManMovementController.floorToDeliver].transform.GetChild(5).transform.GetChild(4).gameObject.SetActive(true);
        return newDeliveryMan;
    }
}
