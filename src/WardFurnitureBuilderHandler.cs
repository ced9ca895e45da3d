/*
 * Spawns furniture sprites onto ward floors, both when a save is loaded and when the player buys
 * an item. Saved furniture is rebuilt from WardDataHandler's ward data and each floor's RoomSO. A
 * purchase instead creates a dim placeholder and a delivery man set up with the target, the floor
 * and the save data. Both paths place sprites under child 1 of a floor object and position them
 * from the floor's numeric name. They must run after WardDataHandler has filled rooms and assigned
 * room data.
 */
using UnityEngine;

public class WardFurnitureBuilderHandler : MonoBehaviour
{
	[SerializeField] private GameObject deliveryManPrefab;
	/// <summary>
	/// Every spawned delivery man is parented under this holder, and the holder is also handed to
	/// each one.
	/// </summary>
	[SerializeField] private GameObject TBDDeliveryManHolder;

	//init value 4: base value provided when loadup from wardSaveLoadData
	private int deliveryManSortingOrder = 4;

	#region --Instantiate Furniture--
	//Called at Ward Game Mangaer Start
	public void InstantiateFurnitureUponStartingGame()
	{
		WardData wardData = GetComponent<WardDataHandler>().wardSaveLoadData.wardData;

		for (int i = 0; i < wardData.wards.Count; i++)
		{
			GameObject currentRoomGO = GetComponent<WardDataHandler>().rooms[i];
			WardRoomDataHandler currentRoomHandler = currentRoomGO.GetComponent<WardRoomDataHandler>();

			// Saved furniture flags are matched to the RoomSO furniture list by index, so entry j
			// of one must be entry j of the other.
			for (int j = 0; j < wardData.wards[i].furnitures.Length; j++)
			{
				if (wardData.wards[i].furnitures[j].isBuild)
				{
					FurnitureSO furnitureData = currentRoomHandler.room.furnitures[j];

					// The object's name is the FurniturePosition value as an int.
					InstantiateGameobjectIntoGameScene(
						(int)furnitureData.furniturePosition,
						furnitureData.spawnPoint,
						furnitureData.furnitureSprite,
						currentRoomGO);
				}
			}
		}
	}

	//Called by Button in Unity Editor --- Literally the Spawn Function nothing else
	public void InstantiateFurniture(int newName, Vector2 newPosition, Sprite newSprite, FurniturePosition furniturePosition, GameObject currentFloorSelectedGO)
	{
		InstantiateGameobjectIntoGameScene(newName, newPosition, newSprite, currentFloorSelectedGO);
		// Re-applies the floor's lighting so the new sprite gets the current tint.
		GetComponent<WardDataHandler>().CheckRoomOccupancyForLightingSwitches(FloorDataHandler.currentFloorSelected);
	}

	private static void InstantiateGameobjectIntoGameScene(int newName, Vector2 newPosition, Sprite newSprite, GameObject currentFloorSelectedGO)
	{
		GameObject newFurniture = new GameObject(newName.ToString());
		newFurniture.AddComponent<SpriteRenderer>();
		newFurniture.GetComponent<SpriteRenderer>().sprite = newSprite;
		newFurniture.GetComponent<SpriteRenderer>().sortingLayerName = "Furniture";

		// y is the spawn y plus one floor offset per floor index taken from the floor's name; for
		// floor 2 with spawn y 1, it is 1 + 2 * _newFloorYOffset. x is shifted left by 4.71.
		float furnitureHeightOffset = newPosition.y + (ConstVariable._newFloorYOffset * int.Parse(currentFloorSelectedGO.name));

		newFurniture.transform.position = new Vector2(newPosition.x - 4.71f, furnitureHeightOffset);
		// Child 1 is the furniture holder that TurnOnOrOffFloorLight tints.
		newFurniture.transform.parent = currentFloorSelectedGO.transform.GetChild(1);
	}
	#endregion


	#region --Place Furniture Placeholder
	// Called by Button in Unity Editor
	// Place Furniture Placeholder
	// furniturePosition is not used....
	public void PlaceFurnitureGOPlaceholder(
		int newName,
		Vector2 newPosition,
		Sprite newSprite,
		FurniturePosition furniturePosition,
		GameObject currentFloorSelectedGO)
	{
		// Create initial placeholder gameobject
		GameObject newFurniture = new GameObject(newName.ToString());
		newFurniture.AddComponent<SpriteRenderer>();
		newFurniture.GetComponent<SpriteRenderer>().sprite = newSprite;
		// Drawn dark at 20% alpha, unlike the normally coloured sprites from
		// InstantiateGameobjectIntoGameScene.
		newFurniture.GetComponent<SpriteRenderer>().color = new Color(0.2f, 0.2f, 0.2f, 0.2f);
		newFurniture.GetComponent<SpriteRenderer>().sortingLayerName = "Furniture";

		// Same floor-offset placement as the saved-furniture path, so the placeholder lands where
		// the real item would.
		float furnitureHeightOffset = newPosition.y + (ConstVariable._newFloorYOffset * int.Parse(currentFloorSelectedGO.name));

		newFurniture.transform.position = new Vector2(newPosition.x - 4.71f, furnitureHeightOffset);
		newFurniture.transform.parent = currentFloorSelectedGO.transform.GetChild(1);

		// Spawn delivery man and assign script variables
		GameObject deliveryMan = SpawnDeliveryMan(newFurniture);
		// Sorting order cycles 4, 5, 6, 4 and so on, so successive delivery men overlap in a fixed
		// rotation.
		deliveryMan.GetComponent<SpriteRenderer>().sortingOrder = deliveryManSortingOrder;
		deliveryManSortingOrder++;
		if (deliveryManSortingOrder >= 7)
		{
			deliveryManSortingOrder = 4;
		}
	}

	// Spawn delivery man for new furniture
	private GameObject SpawnDeliveryMan(GameObject newFurniture)
	{
		// The spawn marker is child 0 of child 2 of the selected floor, so
		// FloorDataHandler.currentFloorSelected must point at the floor being furnished.
		Vector3 spawnMarkerPosition = GetComponent<WardDataHandler>()
			.rooms[FloorDataHandler.currentFloorSelected]
			.transform.GetChild(2)
			.transform.GetChild(0)
			.position;

		GameObject deliveryMan = Instantiate(
			deliveryManPrefab,
			spawnMarkerPosition,
			Quaternion.identity);

		// Named by floor index, like the floor objects.
		deliveryMan.name = FloorDataHandler.currentFloorSelected.ToString();
		deliveryMan.transform.SetParent(TBDDeliveryManHolder.transform);

		DeliveryManMovementController deliveryManMovementController = deliveryMan.GetComponent<DeliveryManMovementController>();

		// The controller receives the placeholder and its position, its own start point, the
		// target floor, the holder and both save data objects.
		deliveryManMovementController.furniturePosition = newFurniture.transform.position;
		deliveryManMovementController.spawnPosition = spawnMarkerPosition;
		deliveryManMovementController.furnitureGO = newFurniture;
		deliveryManMovementController.floorToDeliver = FloorDataHandler.currentFloorSelected;
		deliveryManMovementController.saveLoadData = GetComponent<WardDataHandler>().saveLoadData;
		deliveryManMovementController.deliveryManHolder = TBDDeliveryManHolder;

		//All furniture placeStaffOrFurnitureRoom is in Ward World.
		deliveryManMovementController.SetHopsitalType(HospitalType.PatientsWard);

		deliveryManMovementController.wardSaveLoadData = GetComponent<WardDataHandler>().wardSaveLoadData;
		return deliveryMan;
	}
	#endregion
}
