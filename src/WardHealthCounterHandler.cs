using System.Collections.Generic;
using UnityEngine;

//Anchored to Each Room, when patient count is greater than 0
//It will start function. Healing Patients in a Ward
public class WardHealthCounterHandler : MonoBehaviour
{
	private float patientHealthCounter;
	public float patientHealthCounterCache;

	private WardSaveLoadData wardSaveLoadData;
	private AdmittedPatientSaveLoadData admittedPatientSaveLoadData;
	private StaffSaveLoadData staffSaveLoadData;

	private int thisGOfloorNumber;
	private int totalKnowledge;
	private int totalDifficulty;

	#region --Health Patients--
	void Start()
	{
		wardSaveLoadData = GetComponentInParent<WardDataHandler>().wardSaveLoadData;
		admittedPatientSaveLoadData = GetComponentInParent<WardDataHandler>().admittedPatientSaveLoadData;
		staffSaveLoadData = GetComponentInParent<WardDataHandler>().staffSaveLoadData;

		thisGOfloorNumber = int.Parse(gameObject.name);
		patientHealthCounterCache = wardSaveLoadData.wardData.wards[thisGOfloorNumber].roomStats.plusHealthCounter;
		patientHealthCounter = patientHealthCounterCache;
	}

	void Update()
	{
		patientHealthCounter -= Time.deltaTime;

		//Increase health every x Mins
		if (patientHealthCounter <= 0)
		{
			AddPatientHealthInAWard();
			patientHealthCounter = patientHealthCounterCache;
		}
	}

	//Check if total knowledge is more than current knowledge.
	private bool CompareKnowledgeAndDifficulty()
	{
		List<Staff> staffs = staffSaveLoadData.staffData.staff;
		totalKnowledge = 0;
		for (int i = 0; i < staffs.Count; i++)
		{
			if (staffs[i].floorNumber == thisGOfloorNumber && staffs[i].hospitalType == HospitalType.PatientsWard)
			{
				totalKnowledge += staffs[i].staffStats.knowledge;
			}
		}

		List<AdmittedPatient> patients = admittedPatientSaveLoadData.admittedPatientData.patients;
		totalDifficulty = 0;
		for (int i = 0; i < patients.Count; i++)
		{
			if (patients[i].floorNumber == thisGOfloorNumber)
			{
				totalDifficulty += patients[i].knowledgeRequired;
			}
		}

		if (totalKnowledge >= totalDifficulty)
		{
			return true;
		}

		return false;
	}

	//Add health to all patients on this floor. Executed every x seconds
	//Wont add health if knowledge is less than the difficulty required
	private void AddPatientHealthInAWard()
	{
		List<AdmittedPatient> patients = admittedPatientSaveLoadData.admittedPatientData.patients;
		bool hasAddedHealth = false;

		for (int i = 0; i < patients.Count; i++)
		{
			if (patients[i].floorNumber == thisGOfloorNumber)
			{
				//If knowledge is more than difficulty cost
				bool isKnowledgeMoreThanDifficulty = CompareKnowledgeAndDifficulty();

				if (patients[i].health < patients[i].maxHealth && isKnowledgeMoreThanDifficulty)
				{
					patients[i].health++;
					hasAddedHealth = true;
				}

				//Discharge if maxHealth
				if (patients[i].health == patients[i].maxHealth)
				{
					if (FloorDataHandler.currentFloorSelected == thisGOfloorNumber && FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
					{
						int currentPatientSlot = FindPatientIndexInWardSaveLoadData(patients[i].patientID);
						GetComponentInParent<WardDataHandler>().patientSelectionControlHandler.RemovePatientFromFloor(currentPatientSlot);
					}

					DeletePatientFromAdmittedPatientData(patients[i].patientID);
					i--;
					continue;
				}
				else if (!hasAddedHealth)
				{
					Sprite newSprite = GetComponentInParent<WardDataHandler>().sleepingEM;
					FindPatientGOAndPlaceEmote(patients[i].patientID, newSprite);
				}

				if (hasAddedHealth)
				{
					FindPatientGOAndDeactivateEmote(patients[i].patientID);
				}
			}
		}

		//Only Reduce Stamina if patients healed
		if (hasAddedHealth)
		{
			MinusStaffStamina();
		}

		admittedPatientSaveLoadData.SaveAdmittedPatientData();

		//If its current floor, refresh UI
		if (FloorDataHandler.currentFloorSelected == thisGOfloorNumber && FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
		{
			GetComponentInParent<WardDataHandler>().roomStatusStaffControlHandler.UpdateRoomStatusStaffUIPatientsWard(FloorDataHandler.currentFloorSelected, true);
			GetComponentInParent<WardDataHandler>().patientSelectionControlHandler.UpdatePatientPotraitAndHealthUIRoomStatus();
			GetComponentInParent<WardDataHandler>().patientSelectionControlHandler.ProcessDifficultyValueUI();
		}
	}

	//Delete Patient Data & GameObject (after patient has healed)
	private void DeletePatientFromAdmittedPatientData(int patientID)
	{
		//Delete GameObject
		Transform transformHolder = transform.GetChild(3);
		for (int i = 0; i < transformHolder.childCount; i++)
		{
			if (transformHolder.transform.GetChild(i).name == patientID.ToString())
			{
				Destroy(transformHolder.transform.GetChild(i).gameObject);
			}
		}

		//Delete Admitted Patient Details
		List<AdmittedPatient> patients = admittedPatientSaveLoadData.admittedPatientData.patients;
		int currentPatientSlot = 999;
		for (int i = 0; i < patients.Count; i++)
		{
			if (patients[i].patientID == patientID)
			{
				currentPatientSlot = i;
				break;
			}
		}
		admittedPatientSaveLoadData.admittedPatientData.patients.RemoveAt(currentPatientSlot);

		//Delete Ward Patient Details
		Ward wardToDeletePatient = wardSaveLoadData.wardData.wards[thisGOfloorNumber];
		for (int i = 0; i < wardToDeletePatient.patientID.Length; i++)
		{
			if (wardToDeletePatient.patientID[i] == patientID)
			{
				wardToDeletePatient.patientID[i] = 0;
			}
		}

		wardSaveLoadData.SaveWardData();
	}

	//Find what patient slot does this patients ID belongs to in patientSlot Array
	private int FindPatientIndexInWardSaveLoadData(int patientID)
	{
		if (wardSaveLoadData.wardData.wards[thisGOfloorNumber].patientID[0] == patientID)
		{
			return 0;
		}
		else if (wardSaveLoadData.wardData.wards[thisGOfloorNumber].patientID[1] == patientID)
		{
			return 1;
		}
		return 3;
	}

	//-1 Stamina for Staff every patient heal interval (x seconds)
	private void MinusStaffStamina()
	{
		List<Staff> staffs = staffSaveLoadData.staffData.staff;
		for (int i = 0; i < staffs.Count; i++)
		{
			if (staffs[i].floorNumber == thisGOfloorNumber && staffs[i].hospitalType == HospitalType.PatientsWard)
			{
				staffs[i].stamina--;
				if (staffs[i].stamina == 0)
				{
					WardDataHandler wardDataHandler = GetComponentInParent<WardDataHandler>();
					StaffSpawnerHandler staffSpawner = wardDataHandler.rooms[thisGOfloorNumber]
						.transform
						.GetChild(2)
						.GetComponent<StaffSpawnerHandler>();

					staffSpawner.RemoveEmployeeOnFloor(staffs[i].staffID);

					int currentStaffSlot = FindStaffIndexInWardSaveLoadData(staffs[i].staffID);
					staffSpawner
						.ProcessPlayerDataAndStaffData(
							staffs[i].staffID,
							currentStaffSlot,
							thisGOfloorNumber,
							false);

					wardDataHandler.rooms[thisGOfloorNumber]
						.GetComponent<WardRoomDataHandler>()
						.EnableOrDisableStaffIcon();
				}
			}
		}

		staffSaveLoadData.SaveEmployeeData();
	}

	//Find staff slot what his staffID belongs to
	private int FindStaffIndexInWardSaveLoadData(int newStaffID)
	{
		int[] staffIDs = wardSaveLoadData.wardData.wards[thisGOfloorNumber].staffID;
		if (staffIDs[0] == newStaffID)
		{
			return 0;
		}
		else if (staffIDs[1] == newStaffID)
		{
			return 1;
		}
		return 2;
	}
	#endregion

	public void ResetRoomHealthCounter()
	{
		patientHealthCounter = patientHealthCounterCache;
	}

	#region --Emote UI--
	//Bottom Left Corner of Patient to show why they did not heal. Not enough staff with enough knowledge/difficulty
	//Called when x seconds has passed
	private void FindPatientGOAndPlaceEmote(int patientID, Sprite emoteSprite)
	{
		Transform transformHolder = transform.GetChild(3);
		for (int i = 0; i < transformHolder.childCount; i++)
		{
			if (transformHolder.transform.GetChild(i).name == patientID.ToString())
			{
				transformHolder.transform.GetChild(i).GetComponent<AdmittedPatientMovementController>().ActivateEmote(emoteSprite);
			}
		}
	}

	//Turn off emote after health has been added
	private void FindPatientGOAndDeactivateEmote(int patientID)
	{
		Transform transformHolder = transform.GetChild(3);
		for (int i = 0; i < transformHolder.childCount; i++)
		{
			if (transformHolder.transform.GetChild(i).name == patientID.ToString())
			{
				transformHolder.transform.GetChild(i).GetComponent<AdmittedPatientMovementController>().DeactivateEmote();
			}
		}
	}
	#endregion
}
