/*
 * Builds the patients' ward tower at scene start and runs its lighting and floor-purchase UI.
 * Start lists the child floor objects into rooms and adds construction placeholders for saved
 * wards beyond the first two. It loads each ward's RoomSO onto its floor, then asks the sibling
 * WardFurnitureBuilderHandler for furniture, spawns admitted patients and finally sets the light
 * colours. Floor i in rooms matches ward i in wardSaveLoadData, and each floor object's name is
 * its index as text, which other components parse back. The build-floor popup checks the main
 * hospital's floor count and the player's money before it charges and extends the ward.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class WardDataHandler : MonoBehaviour
{
	/// <summary>
	/// Floor objects in ward order. They are filled at Start from the hierarchy and placeholders,
	/// then read by index from the furniture, lighting and health code.
	/// </summary>
	public List<GameObject> rooms;

	[SerializeField]
	private TopMenuControlHandler topMenuControlHandler;
	[SerializeField]
	private GameObject wardConstructionPrefab;
	[SerializeField]
	private TextMeshProUGUI buildFloorCostText;
	[SerializeField]
	private SoundManager soundManager;
	[SerializeField]
	private CurrencyManager currencyManager;
	[SerializeField]
	private GameObject rooftop;
	[SerializeField]
	private AdmittedPatientDataHandler admittedPatientDataHandler;
	[SerializeField]
	private Variables variables;

	public FloorBuilderHandler floorBuilderHandler;
	public RoomStatusStaffControlHandler roomStatusStaffControlHandler;
	public PatientSelectionControlHandler patientSelectionControlHandler;

	[Header("Staff")]
	public Sprite staffOn;
	public Sprite staffOff;

	[Header("Canvas")]
	[SerializeField]
	private GameObject errorPopupCanvas;
	[SerializeField]
	private GameObject buildFloorPatientsWardPopupCanvas;
	[SerializeField]
	private GameObject buildWardCanvas;
	[SerializeField]
	private GameObject bottomMenuCanvas;
	[SerializeField]
	private PopupCanvasManager popupCanvasManager;

	[Header("Data")]
	public SaveLoadData saveLoadData;
	public WardSaveLoadData wardSaveLoadData;
	public StaffSaveLoadData staffSaveLoadData;
	public PatientSaveLoadData patientSaveLoadData;
	public AdmittedPatientSaveLoadData admittedPatientSaveLoadData;
	public MailSaveLoadData mailSaveLoadData;

	[Header("MailAndQuest")]
	[SerializeField]
	private QuestDataHandler questDataHandler;
	[SerializeField]
	private GameObject mailIcons;
	[SerializeField]
	private GameObject questIcons;

	[Header("Emotes")]
	public Sprite sleepingEM;
	public Sprite smileEM;

	void Start()
	{
		// Must run first, because the room setup below reads rooms[i] for every saved ward.
		AddRoomsIntoList();
		UpdateRoomDataAndDisplayUponStartingGame();
		// Runs after room setup because it reads the RoomSO assigned to each floor's
		// WardRoomDataHandler.
		GetComponent<WardFurnitureBuilderHandler>().InstantiateFurnitureUponStartingGame();
		InstantiatePatientUponStartingGame();

		// Runs last so the grey or white tint also reaches the furniture and patient sprites just
		// created.
		UpdateRoomAndFurnitureSpriteLighting();
	}

	#region --Instantiate Patient At Start--
	private void InstantiatePatientUponStartingGame()
	{
		List<AdmittedPatient> patients = admittedPatientSaveLoadData.admittedPatientData.patients;

		for (int i = 0; i < patients.Count; i++)
		{
			// A floorNumber of 999 is skipped, so that patient gets no floor object.
			if(patients[i].floorNumber != 999)
			{
				// Set before each spawn call; after the loop it is left at the last placed
				// patient's floor.
				FloorDataHandler.currentFloorSelected = patients[i].floorNumber;
				admittedPatientDataHandler.InstantiatePatientOnFloor(patients[i]);
			}
		}
	}
	#endregion --Instantiate Patient At Start--


	//Check Ward Save Load Data based on the floors and instantiate accordingly
	//Used for Building Furnitures and Rooms
	private void UpdateRoomDataAndDisplayUponStartingGame()
	{
		List<Ward> floors = wardSaveLoadData.wardData.wards;

		// Appends placeholders first so rooms has an entry for every saved ward before the loop
		// indexes it.
		AddPlaceholderFloorBasedOnLoadFile(floors);

		for (int i = 0; i < floors.Count; i++)
		{
			// The asset is looked up by the saved roomName under
			// ConstVariable._scriptableObjectPathForRoom; its sprite and roomName are then pushed
			// onto the floor.
			RoomSO floorRoomData = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + floors[i].roomName);
			WardRoomDataHandler wardRoomDataHandler = rooms[i].GetComponent<WardRoomDataHandler>();

			//Add Comp dont save (Some Room dont need some Comp -- Maternity Ward SE dont need to check patient heal)
			//Maybe a better way?
			if (floors[i].roomName == "Male Ward" || floors[i].roomName == "Female Ward")
			{
				// Only these two room names get a health counter, which heals the patients on that
				// floor over time.
				rooms[i].gameObject.AddComponent<WardHealthCounterHandler>();
			}

			wardRoomDataHandler.room = floorRoomData;
			rooms[i].GetComponent<SpriteRenderer>().sprite = floorRoomData.sprite;
			wardRoomDataHandler.AttachRoomLightGraphic();
			wardRoomDataHandler.UpdateRoomJobRequired();
			wardRoomDataHandler.UpdateFloorUIValue(floorRoomData.roomName);
			wardRoomDataHandler.UpdateRoomStatsData(i, floors[i].roomName, wardSaveLoadData, saveLoadData);
		}

		// Rooftop x is fixed, and y rises one floor offset per ward beyond two; with 5 wards it
		// moves up 3 * _newFloorYOffset.
		rooftop.transform.position = new Vector2(
			-5.9225f,
			rooftop.transform.position.y + ((floors.Count - 2) * ConstVariable._newFloorYOffset));
	}

	//Only used to Switch floor graphics on loadup
	/* Extend Floor DOES NOT USE THIS METHOD*/
	public GameObject GetConstructionFloorPrefab()
	{
		return wardConstructionPrefab;
	}

	//Apply Lighting to all rooms
	private void UpdateRoomAndFurnitureSpriteLighting()
	{
		List<Ward> wards = wardSaveLoadData.wardData.wards;

		for (int i = 0; i < wards.Count; i++)
		{
			CheckRoomOccupancyForLightingSwitches(i);
		}
	}

	//Checks specific floor and turns room light to Occupied colors if found staff.
	//State is restored when saved file does not have any staff in it 
	internal void CheckRoomOccupancyForLightingSwitches(int floorNumber)
	{
		Ward wardFloor = wardSaveLoadData.wardData.wards[floorNumber];

		// Unoccupied floors are left untouched.
		if (wardFloor.isOccupied)
		{
			// Net effect: the light is on if any staff slot is non-zero and off if every slot is
			// zero; an empty array changes nothing.
			for (int i = 0; i < wardFloor.staffID.Length; i++)
			{
				int staffSlot = wardFloor.staffID[i];
				if (staffSlot != 0)
				{
					TurnOnOrOffFloorLight(floorNumber, true);
					break;
				}
				else if (staffSlot == 0)
				{
					TurnOnOrOffFloorLight(floorNumber, false);
				}
			}
		}
	}

	//Literally lighting processing
	//Updates Room, Furniture and Character
	public void TurnOnOrOffFloorLight(int floorNumber, bool isOn)
	{
		// Relies on the floor layout: child 6 is the light overlay, child 1 holds furniture and
		// child 3 holds characters.
		GameObject newLightGraphics = rooms[floorNumber].transform.GetChild(6).gameObject;
		newLightGraphics.SetActive(isOn);

		Transform furnitureChildLightHolder = rooms[floorNumber].transform.GetChild(1);
		GameObject charactersLightHolder = rooms[floorNumber]
			.transform.GetChild(3).gameObject;
		SpriteRenderer roomSpriteRenderer = rooms[floorNumber].GetComponent<SpriteRenderer>();
		int furnitureCount = furnitureChildLightHolder.transform.childCount;
		int charactersCount = charactersLightHolder.transform.childCount;
		Color sharedFurnitureColor;
		Color sharedCharactersColor;

		// Lit floors use full white; unlit ones are tinted to half brightness.
		if (isOn)
		{
			roomSpriteRenderer.color = new Color(1f, 1f, 1f);
			sharedFurnitureColor = new Color(1f, 1f, 1f);
			sharedCharactersColor = new Color(1f, 1f, 1f);
		}
		else
		{
			roomSpriteRenderer.color = new Color(0.5f, 0.5f, 0.5f);
			sharedFurnitureColor = new Color(0.5f, 0.5f, 0.5f);
			sharedCharactersColor = new Color(0.5f, 0.5f, 0.5f);
		}

		// Every child of both holders must carry a SpriteRenderer, or GetComponent returns null
		// here.
		for (int i = 0; i < furnitureCount; i++)
		{
			furnitureChildLightHolder.transform.GetChild(i).GetComponent<SpriteRenderer>().color = sharedFurnitureColor;
		}

		for (int i = 0; i < charactersCount; i++)
		{
			charactersLightHolder.transform.GetChild(i).GetComponent<SpriteRenderer>().color = sharedCharactersColor;
		}
	}

	//handle ward ambient sounds
	internal void ProcessAmbientSound()
	{
	}

	//Activate Buy Floor menu canvas in Ward Screen
	//Called by Onclick in Unity
	public void OpenBuildFloorPopupCanvas()
	{
		// Wards may not outnumber main hospital floors: with 3 main floors and 3 wards, the popup
		// is refused.
		if (saveLoadData.playerData.floors.Count <= wardSaveLoadData.wardData.wards.Count)
		{
			popupCanvasManager.ActivatePopupError("Please extend main hospital");
			return;
		}

		// Both menu flags are cleared again by a successful Yes or by BuildFloorNoButton.
		BitBenderGames.TouchInputController.isInMenu = true;
		CameraHandler.isInMenu = true;

		buildFloorPatientsWardPopupCanvas.SetActive(true);
		buildFloorCostText.text = "Build a new floor at a cost of $" +
			wardSaveLoadData.wardData.floorPrice;

		return;
	}

	//UI Button Check if has enough funds
	//Called by Onclick in Unity
	public void BuildFloorYesButton()
	{
		PlayerData player = saveLoadData.playerData;
		// Captured before SetNewFloorPriceForPatientsWard runs, so the charge is the price shown
		// in the popup.
		int newFloorPrice = wardSaveLoadData.wardData.floorPrice;

		if (player.money < newFloorPrice)
		{
			errorPopupCanvas.SetActive(true);
			buildFloorPatientsWardPopupCanvas.SetActive(false);
			return;
		}
		else if (player.money >= newFloorPrice)
		{
			soundManager.PlayExtendFloorSFX();
			currencyManager.DeductMoney(newFloorPrice);
			variables.SetNewFloorPriceForPatientsWard();
			// The new floor is built only after payment and the price update.
			GetComponent<WardBuilderHandler>().ExtendAndBuildEmptyFloor();
			buildFloorPatientsWardPopupCanvas.SetActive(false);
			CameraHandler.isInMenu = false;
			BitBenderGames.TouchInputController.isInMenu = false;
		}
	}

	//UI Button CHeck NO: close buildFloorPatientsWardPopupCanvas menu
	//Called by Onclick in Unity
	public void BuildFloorNoButton()
	{
		buildFloorPatientsWardPopupCanvas.SetActive(false);
		CameraHandler.isInMenu = false;
		BitBenderGames.TouchInputController.isInMenu = false;
	}

	//check if have extended ward
	//used at startup
	private void AddPlaceholderFloorBasedOnLoadFile(List<Ward> floors)
	{
		if (floors.Count > 2)
		{
			// Starts at 2, after the floors already listed from the hierarchy.
			for (int i = 2; i < floors.Count; i++)
			{
				// The placeholder for ward i sits at y = _newFloorYOffset * i - 3; for i = 3 that
				// is 3 * offset - 3.
				float floorPosition = (ConstVariable._newFloorYOffset * i) - 3f;

				GameObject constructionFloor = Instantiate(
					wardConstructionPrefab,
					new Vector3(
						-4.86f, floorPosition, 0),
					Quaternion.identity);

				// Named by index so later int.Parse calls on the name recover the floor number.
				constructionFloor.name = i.ToString();
				constructionFloor.transform.parent = gameObject.transform;
				rooms.Add(constructionFloor);
			}
		}
	}

	//Add room into list
	private void AddRoomsIntoList()
	{
		// Children are added in hierarchy order and renamed to their index, which gives the floor
		// number that other components parse from the name.
		for (int i = 0; i < transform.childCount; i++)
		{
			rooms.Add(transform.GetChild(i).gameObject);
			transform.GetChild(i).gameObject.name = i.ToString();
		}
	}

	public void OpenBuildWardCanvas()
	{
		buildWardCanvas.SetActive(true);
		bottomMenuCanvas.SetActive(false);
		CameraHandler.isInMenu = true;
		BitBenderGames.TouchInputController.isInMenu = true;

		//Turn off Mail and Quest Button
		mailIcons.SetActive(false);
		// Mail and quest buttons are hidden while the build ward canvas is open.
		questIcons.SetActive(false);
	}

	public TopMenuControlHandler GetTopMenuControlHandler()
	{
		return topMenuControlHandler;
	}

	//Create floor logic when extending ward
	public void CreateNewFloor()
	{
		// A new floor is stored as an unbuilt Construction ward with RoomType.None and the flag
		// false, and is saved at once.
		Ward emptyFloor = new Ward(
			"Construction",
			RoomType.None,
			false);

		wardSaveLoadData.wardData.wards.Add(emptyFloor);
		wardSaveLoadData.SaveWardData();
		EditRooftopPosition();
	}

	//Increase rooftop position
	public void EditRooftopPosition()
	{
		// Raises the rooftop by one floor offset; x is reset to the same fixed value used at
		// startup.
		rooftop.transform.position = new Vector2(
			-5.9225f,
			rooftop.transform.position.y + ConstVariable._newFloorYOffset);
	}
}
