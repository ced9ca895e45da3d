/*
 * Drives the build-room panel: a room-type tab (medical, consumer or utility) filters the player's
 * saved blueprints into a fixed pool of slot objects, a tap on a slot picks a room, and the build
 * button spends that room's blueprints, saves, and hands the room to the floor builder.
 * InitializeBlueprintPanelSlots must fill the slot pool before a tab can show any blueprint,
 * because the slot methods index blueprintPanelSlots directly. Each opening selects the medical
 * tab, and while the basic tutorial is unfinished a tab is forced by the static current floor
 * number. Closing the panel restores the bottom menu, the static camera and touch menu flags, and
 * the tutorial, mail, quest and event widgets.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BitBenderGames;

/*
	All things in building room panel is here.
*/

public class BuildRoomMenuControlHandler : MonoBehaviour
{
	[SerializeField] private GameObject buildRoomCanvas;
	[SerializeField] private FloorBuilderHandler roomBuilderHandler;
	[SerializeField] private GameObject bottomMenuCanvas;
	[SerializeField] private GameObject blueprintSelectedButton;
	[SerializeField] private SaveLoadData saveLoadData;
	[SerializeField] private SoundManager soundManager;
	[SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
	[SerializeField] private MilestoneDataHandler milestoneDataHandler;
	[SerializeField] private GameObject tutorialCanvas;
	[SerializeField] private TutorialControlHandler tutorialControlHandler;
	[SerializeField] private EventMenuControlHandler eventMenuControlHandler;
	[SerializeField] private PopupCanvasManager popupCanvasManager;
	[SerializeField] private GameObject blueprintTicketCanvas;
	[SerializeField] private Animator roomTypeButtonAnimator;
	[SerializeField] private TopMenuControlHandler topMenuControlHandler;

	[Header("Tooltip")]
	[SerializeField] private GameObject chooseYourPerkTooltip;

	[Header("MailAndQuest")]
	[SerializeField] private MailControlHandler mailControlHandler;
	[SerializeField] private GameObject mailIcons;
	[SerializeField] private GameObject questIcons;

	[Header("Blueprint Panel")]
	[SerializeField] private ScrollRect blueprintPanelScrollRect;
	[SerializeField] private GameObject blueprintSlotHolder;
	[SerializeField] private GameObject medicalFacilityRoomButton;
	[SerializeField] private GameObject consumerRoomButton;
	[SerializeField] private GameObject utilityRoomButton;
	
	[Header("Sprites")]
	[SerializeField] private Sprite bronzeDroplet;
	[SerializeField] private Sprite silverDroplet;
	[SerializeField] private Sprite goldDroplet;

	/// <summary>
	/// Holds the name of the tapped slot, which UpdateBlueprintSlots set to a blueprint name;
	/// BuildRoomButton matches it against the saved blueprint list.
	/// </summary>
	private string roomNameSelected;
	private RoomType roomType;
	private bool isInBuildRoomMenu;
	/// <summary>
	/// Number of blueprints shown by the last UpdateBlueprintSlots call; SetScrollRectArea sizes
	/// the slot area from it.
	/// </summary>
	private int blueprintActiveCount;
	/// <summary>
	/// Filled in child order by InitializeBlueprintPanelSlots, so slot index i is child i of
	/// blueprintSlotHolder.
	/// </summary>
	public List<GameObject> blueprintPanelSlots;

	private void Start()
	{
		// Unity runs OnEnable before Start, so this repeats the state ProcessRoomButtonCall has
		// already given the medical tab.
		medicalFacilityRoomButton.GetComponent<Button>().interactable = false;
	}

	private void OnEnable()
	{
		isInBuildRoomMenu = true;
		topMenuControlHandler.DisableReceptionWarningButton();	//To disable receptionist warning button
		blueprintSelectedButton.SetActive(false);
		// Every opening starts on the medical tab; the tutorial branch below may switch tabs
		// again, which also plays the tab sound.
		ProcessRoomButtonCall("ConsultationPop", medicalFacilityRoomButton, RoomType.MedicalFacility);

		if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
		{
			// The tutorial canvas is hidden while the panel is open and shown again by
			// CloseBuildRoomMenuCanvas if the tutorial is still unfinished.
			tutorialCanvas.SetActive(false);
			// Floors 0 and 1 get the medical tab plus a finger-tap hint, floor 2 the utility tab,
			// floor 3 the medical tab; other floors keep the default.
			if (FloorDataHandler.currentFloorSelected == 0 || FloorDataHandler.currentFloorSelected == 1)
			{
				MedicalFacilityButton();
				tutorialControlHandler.EnableFingerTapBasedOnFloorNumberTapped();
			}
			else if (FloorDataHandler.currentFloorSelected == 2)
			{
				UtilityRoomButton();
			}
			else if (FloorDataHandler.currentFloorSelected == 3)
			{
				MedicalFacilityButton();
			}
		}
	}

	//Creating blueprint panel slots
	public void InitializeBlueprintPanelSlots()
	{
		for (int i = 0; i < blueprintSlotHolder.transform.childCount; i++)
		{
			GameObject copyItem = blueprintSlotHolder.transform.GetChild(i).gameObject;
			blueprintPanelSlots.Add(copyItem);
			// A C# for loop shares one variable across iterations, so without this copy every
			// listener would see the final i, which equals childCount.
			int tempi = i;
			blueprintPanelSlots[i].GetComponent<Button>().onClick.AddListener(() => TaskOnClick(tempi));
			// Index names are temporary; UpdateBlueprintSlots renames shown slots to blueprint
			// names, which TaskOnClick then reads.
			blueprintPanelSlots[i].name = i.ToString();
		}
	}

	//When slot is clicked
	void TaskOnClick(int i)
	{
		soundManager.PlayBlueprintSelectSFX();
		MoveBlueprintSelectedButton(i);
		// The slot's name is the blueprint name, so this is what BuildRoomButton will look up.
		roomNameSelected = blueprintPanelSlots[i].name;
		tutorialControlHandler.EnableFingerTapBasedOnMilestoneForBlueprintTapped();
	}

	//Updating slots based on room owned (saveLoadData)
	public void UpdateBlueprintSlots(RoomType newRoomType)
	{
		// Hiding every slot first keeps slots past this tab's count hidden; names and sprites are
		// left for the loop below to overwrite.
		ResetBlueprintSlots();
		List<RoomBlueprint> roomBlueprintList = saveLoadData.playerData.roomBlueprint;
		List<RoomBlueprint> activeBlueprintList = new List<RoomBlueprint>();
		for (int i = 0; i < roomBlueprintList.Count; i++)
		{
			// Only owned blueprints of the chosen type are shown, in the order they appear in the
			// saved list.
			if (roomBlueprintList[i].blueprintAmount > 0 && roomBlueprintList[i].roomType == newRoomType)
			{
				activeBlueprintList.Add(roomBlueprintList[i]);
			}
		}
		for (int i = 0; i < activeBlueprintList.Count; i++)
		{
			// Requires the pool to hold at least as many slots as there are matching blueprints.
			blueprintPanelSlots[i].SetActive(true);
			blueprintPanelSlots[i].name = activeBlueprintList[i].blueprintName;
			// The portrait comes from a RoomSO resource whose file name must equal the blueprint
			// name.
			blueprintPanelSlots[i].GetComponent<Image>().sprite = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + activeBlueprintList[i].blueprintName).blueprintCountPotrait;
			//Cause X-Ray will lead to file directory error, so might as well rename it here after naming folder to xray
			if(activeBlueprintList[i].blueprintName == "XRay Room")
			{
				blueprintPanelSlots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "X-Ray Room";
			}	
			else
			{
				blueprintPanelSlots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = activeBlueprintList[i].blueprintName;
			}
			// Child 1 shows owned over cost, for example "3/5".
			blueprintPanelSlots[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = activeBlueprintList[i].blueprintAmount + "/" + activeBlueprintList[i].costToBuild;
			// Child 0 is the title, child 1 the count and child 2 the rarity icon.
			SetDarkenOrFullColorBlueprint(activeBlueprintList[i], i);
			SetRarityIcon(activeBlueprintList[i].roomRarity, i);
		}
		blueprintActiveCount = activeBlueprintList.Count;
	}

	//Darken blueprint if amount not sufficient, else full color
	private void SetDarkenOrFullColorBlueprint(RoomBlueprint newBlueprint, int slotIndex)
	{
		// A blueprint at or above its cost shows in full colour, otherwise at half brightness: 5/5
		// is full, 4/5 is greyed.
		if(newBlueprint.blueprintAmount >= newBlueprint.costToBuild)
		{
			blueprintPanelSlots[slotIndex].GetComponent<Image>().color = new Color(1f, 1f, 1f);
		}
		else
		{
			blueprintPanelSlots[slotIndex].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
		}
	}
	
	//Set rarity icon based on which one is in the data
	private void SetRarityIcon(RoomRarity newRarity, int slotIndex)
	{
		// A rarity not listed here leaves whatever sprite the slot showed before.
		switch(newRarity)
		{
			case RoomRarity.Bronze:
				blueprintPanelSlots[slotIndex].transform.GetChild(2).GetComponent<Image>().sprite = bronzeDroplet;
				break;

			case RoomRarity.Silver:
				blueprintPanelSlots[slotIndex].transform.GetChild(2).GetComponent<Image>().sprite = silverDroplet;
				break;

			case RoomRarity.Gold:
				blueprintPanelSlots[slotIndex].transform.GetChild(2).GetComponent<Image>().sprite = goldDroplet;
				break;
		}
	}

	private void ResetBlueprintSlots()
	{
		for (int i = 0; i < blueprintPanelSlots.Count; i++)
		{
			blueprintPanelSlots[i].gameObject.SetActive(false);
		}
	}

	public void MedicalFacilityButton()
	{
		soundManager.PlayTabSelectSFX();
		ProcessRoomButtonCall("ConsultationPop", medicalFacilityRoomButton, RoomType.MedicalFacility);
	}

	public void ConsumerRoomButton()
	{
		soundManager.PlayTabSelectSFX();
		ProcessRoomButtonCall("ConsumerPop", consumerRoomButton, RoomType.ConsumerRoom);
	}

	public void UtilityRoomButton()
	{
		soundManager.PlayTabSelectSFX();
		ProcessRoomButtonCall("UtilityPop", utilityRoomButton, RoomType.UtilityRoom);
	}

	//When room type button is pressed
	private void ProcessRoomButtonCall(string animationName, GameObject roomButton, RoomType newRoomType)
	{
		// Each tab has its own animator trigger name.
		roomTypeButtonAnimator.SetTrigger(animationName);
		roomType = newRoomType;
		// The selection marker is hidden because it belongs to a slot of the previous tab.
		blueprintSelectedButton.SetActive(false);
		// All tabs are re-enabled and only the chosen one disabled, so the active tab cannot be
		// pressed again.
		medicalFacilityRoomButton.GetComponent<Button>().interactable = true;
		consumerRoomButton.GetComponent<Button>().interactable = true;
		utilityRoomButton.GetComponent<Button>().interactable = true;
		roomButton.GetComponent<Button>().interactable = false;
		// In a UI layout later siblings draw on top, so index 2 places the chosen tab above
		// lower-index siblings.
		roomButton.transform.SetSiblingIndex(2);
		UpdateBlueprintSlots(newRoomType);
		// Must follow UpdateBlueprintSlots, which sets the blueprintActiveCount this reads.
		SetScrollRectArea();
		StartCoroutine(RefreshScrollRectInertia());

		//Remove reception if on floor 1 (there will be too much rooms if that blueprint is there, elevator prefab also need additional slots).
		//This if will only true after reception blueprint was finished, and was removed when other blueprint done.
		if (FloorDataHandler.currentFloorSelected == 1 && blueprintPanelSlots[0].name == "Reception")
		{
			// The slot is only hidden; blueprintActiveCount and the scroll height still count it.
			blueprintPanelSlots[0].SetActive(false);
		}
	}

	//Setting the scroll rect area (slot area needed)
	private void SetScrollRectArea()
	{
		// Scrolling is on unless six or fewer blueprints fit without it; in that case the holder
		// size is left as it was.
		blueprintPanelScrollRect.vertical = true;

		if (blueprintActiveCount <= 6)
		{
			blueprintPanelScrollRect.vertical = false;
		}
		else if (blueprintActiveCount > 6 && blueprintActiveCount <= 9)
		{
			// Each band of three more blueprints adds 280 to the height: 14 blueprints fall in
			// 13–15 and get 1480. Counts above 33 match no branch and keep the previous size.
			blueprintSlotHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(-60, 920);
		}
		else if (blueprintActiveCount > 9 && blueprintActiveCount <= 12)
		{
			blueprintSlotHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(-60, 1200);
		}
		else if (blueprintActiveCount > 12 && blueprintActiveCount <= 15)
		{
			blueprintSlotHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(-60, 1480);
		}
		else if (blueprintActiveCount > 15 && blueprintActiveCount <= 18)
		{
			blueprintSlotHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(-60, 1760);
		}
		else if (blueprintActiveCount > 18 && blueprintActiveCount <= 21)
		{
			blueprintSlotHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(-60, 2040);
		}
		else if (blueprintActiveCount > 21 && blueprintActiveCount <= 24)
		{
			blueprintSlotHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(-60, 2320);
		}
		else if (blueprintActiveCount > 24 && blueprintActiveCount <= 27)
		{
			blueprintSlotHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(-60, 2600);
		}
		else if (blueprintActiveCount > 27 && blueprintActiveCount <= 30)
		{
			blueprintSlotHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(-60, 2880);
		}
		else if (blueprintActiveCount > 30 && blueprintActiveCount <= 33)
		{
			blueprintSlotHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(-60, 3160);
		}
	}

	//When build room button is pressed
	public void BuildRoomButton()
	{
		List<RoomBlueprint> roomBlueprintList = saveLoadData.playerData.roomBlueprint;
		for (int i = 0; i < roomBlueprintList.Count; i++)
		{
			// A name that matches no entry, such as before any slot is tapped, does nothing.
			if (roomNameSelected == roomBlueprintList[i].blueprintName)
			{
				if (roomBlueprintList[i].blueprintAmount >= roomBlueprintList[i].costToBuild)
				{
					// Spends exactly the cost: 7 owned with a cost of 5 leaves 2, and the data is
					// saved before the room is built.
					roomBlueprintList[i].blueprintAmount -= roomBlueprintList[i].costToBuild;
					saveLoadData.SaveData();
					BuildRoom(roomNameSelected, roomType, true);
					milestoneDataHandler.ProcessMilestone(roomNameSelected);
					tutorialControlHandler.DisableFingerTap();
					tutorialControlHandler.DisableFingerTapUI();
					blueprintSelectedButton.SetActive(false);
					soundManager.PlayBuildButtonSFX();
					break;
				}
				// With too few blueprints nothing is spent and only this error popup appears.
				popupCanvasManager.ActivatePopupError("Not enough " + roomBlueprintList[i].blueprintName + " blueprint.");
			}
		}
	}

	public void CloseBuildRoomMenuCanvas()
	{
		isInBuildRoomMenu = false;
		soundManager.PlayCancelMenuSFX();
		blueprintTicketCanvas.SetActive(false);
		bottomMenuCanvas.SetActive(true);
		// Clears the static menu flags on the camera and touch input classes that were set while
		// the panel was open.
		CameraHandler.isInMenu = false;
		TouchInputController.isInMenu = false;
		mailControlHandler.EnableOrDisableMailButton();
		questIcons.SetActive(true);
		buildRoomCanvas.SetActive(false);

		if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
		{
			tutorialCanvas.SetActive(true);
		}
		// These refreshes run after the panel is closed so they see isInBuildRoomMenu as false.
		topMenuControlHandler.EnableOrDisableReceptionWarningButton();
		tutorialControlHandler.CheckWhichSpeechBasedOnMilestone();
		tutorialControlHandler.DisableFingerTapUI();
		eventMenuControlHandler.EnableOrDisableEventButton();
		tutorialControlHandler.CheckForTutorialTooltip();
	}
	
	//Move blueprintSelectedButton to selected blueprint
	private void MoveBlueprintSelectedButton(int slotPanelIndex)
	{
		// Parenting the marker under the slot holder puts its localPosition in the same space as
		// the slots' positions.
		blueprintSelectedButton.transform.parent = blueprintSlotHolder.transform;
		blueprintSelectedButton.SetActive(false);
		// Turning it off and on re-activates the marker each time, even when it was already
		// showing.
		blueprintSelectedButton.SetActive(true);
		Vector3 slotPosition = blueprintPanelSlots[slotPanelIndex].GetComponent<RectTransform>().localPosition;
		// Offsets the marker from the slot's local position: a slot at (150, -200) puts it at
		// (250, -312).
		blueprintSelectedButton.GetComponent<RectTransform>().localPosition = new Vector2(slotPosition.x + 100f, slotPosition.y - 112f);
	}
	
	//Build the room
	private void BuildRoom(string newRoomName, RoomType newRoomType, bool newIsOccupied)
	{
		soundManager.PlayBuildRoomSFX();
		// The menu is closed and its flags cleared before the floor builder is asked to build.
		CloseBuildRoomMenuCanvas();
		roomBuilderHandler.BuildRoom(newRoomName, newRoomType, newIsOccupied);
	}

	public void EnableOrDisableBuildRoomButtonTutorial()
	{
		// On floors 0 and 1 the medical tab's active state is left unchanged; floors above 3 show
		// all three tabs.
		if (FloorDataHandler.currentFloorSelected == 0 || FloorDataHandler.currentFloorSelected == 1)
		{
			consumerRoomButton.SetActive(false);
			utilityRoomButton.SetActive(false);
		}
		else if (FloorDataHandler.currentFloorSelected == 2)
		{
			medicalFacilityRoomButton.SetActive(false);
			consumerRoomButton.SetActive(false);
			utilityRoomButton.SetActive(true);
		}
		else if (FloorDataHandler.currentFloorSelected == 3)
		{
			medicalFacilityRoomButton.SetActive(true);
			consumerRoomButton.SetActive(false);
			utilityRoomButton.SetActive(false);
		}
		else
		{
			medicalFacilityRoomButton.SetActive(true);
			consumerRoomButton.SetActive(true);
			utilityRoomButton.SetActive(true);
		}
		chooseYourPerkTooltip.SetActive(false);
	}

	public bool GetIsInBuildRoomMenu()
	{
		// Set true in OnEnable and false only in CloseBuildRoomMenuCanvas.
		return isInBuildRoomMenu;
	}

	//Refreshing scroll rect (this is to refresh the inertia, so it will stay at the top after re-open building_panel)
	IEnumerator RefreshScrollRectInertia()
	{
		// Putting the holder's local position back at the origin scrolls the list to the top;
		// nothing runs after the end-of-frame wait.
		blueprintSlotHolder.GetComponent<RectTransform>().localPosition = new Vector2(0f, 0f);
		yield return new WaitForEndOfFrame();
	}
}
