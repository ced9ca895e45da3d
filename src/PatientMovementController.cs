/*
 * Moves a patient through one hospital visit, frame by frame. Update runs a stage machine. The
 * patient walks to a random spot at reception, waits, then walks to the door and reappears on the
 * destination floor. There it walks to a spot, waits out the consultation, walks back to the door
 * and is destroyed. Along the way it frees its reception slot and, when staff are present, pays
 * the room and uses their stamina. At the end it removes its saved record, saving each change.
 * WalkTo moves only along x and reports arrival, which is what advances each stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatientMovementController : HoomanMovementController
{
    [Header("Visit")]
    [SerializeField] float receptionWaitTime = 3f;
    /// <summary>
    /// Counted down from the moment the patient reaches its spot in the room.
    /// </summary>
    [SerializeField] float consultationTime = 5f;
    /// <summary>
    /// Shared by both waits: set to receptionWaitTime in Start and to consultationTime on arrival
    /// in the room.
    /// </summary>
    float waitCounter;

    // Hoomans come in and leave a floor by its door (x -1, see MasterConsumerSpawnerHandler)
    // and stand from -0.64 to 2.36 around it, as the spawners scatter them
    const float doorX = -1f;

    // 1) wait at reception  2) walk out of reception (TBD)  3) walk into the room  4) consultation  5) walk out
    enum VisitStage { AtReception, LeavingReception, GoingToRoom, InConsultation, LeavingHospital }
    /// <summary>
    /// Stages only move forward, one step per arrival or finished countdown.
    /// </summary>
    VisitStage visitStage = VisitStage.AtReception;
    /// <summary>
    /// Picked in Start for reception and picked again in EnterPatientRoom for the room.
    /// </summary>
    float targetX;

    /// <summary>
    /// WalkTo sets this each time it is called. The consultation stage does not call it, so the
    /// false left on arrival stays until then.
    /// </summary>
    bool isWalking;

    PatientDataHolder patientDataHolder;
    FloorDataHandler floorDataHandler;
    StaffDataHandler staffDataHandler;

    /// <summary>
    /// FindObjectOfType returns the first matching active object in the scene.
    /// </summary>
    void Start()
    {
        patientDataHolder = GetComponent<PatientDataHolder>();
        floorDataHandler = FindObjectOfType<FloorDataHandler>();
        staffDataHandler = FindObjectOfType<StaffDataHandler>();

        LoadSprites(patientDataHolder.patientSO.sprite, patientDataHolder.patientSO.walkingSprite);

        waitCounter = receptionWaitTime;
        targetX = GetRandomSpotInRoom();
    }

    void Update()
    {
        switch (visitStage)
        {
            case VisitStage.AtReception:
                // The countdown starts only after arrival, so walking time does not use up the
                // wait.
                if (WalkTo(targetX))
                {
                    waitCounter -= Time.deltaTime;
                    if (waitCounter <= 0)
                    {
                        LeaveReception();
                    }
                }
                break;

            case VisitStage.LeavingReception:
                if (WalkTo(doorX))
                {
                    EnterPatientRoom();
                }
                break;

            case VisitStage.GoingToRoom:
                if (WalkTo(targetX))
                {
                    waitCounter = consultationTime;
                    visitStage = VisitStage.InConsultation;
                }
                break;

            case VisitStage.InConsultation:
                waitCounter -= Time.deltaTime;
                if (waitCounter <= 0)
                {
                    FinishConsultation();
                    // The stage changes right after the call, so payment happens once per visit.
                    visitStage = VisitStage.LeavingHospital;
                }
                break;

            case VisitStage.LeavingHospital:
                if (WalkTo(doorX))
                {
                    RemovePatientFromSaveData();
                    Destroy(gameObject);
                }
                break;
        }

        // Runs every frame after the stage logic, using whatever WalkTo last set.
        ProcessWalkingAnimation(isWalking);
    }

    float GetRandomSpotInRoom()
    {
        // With doorX at -1, this gives a spot from -1.64 to 1.36.
        return Random.Range(doorX - 0.64f, doorX + 2.36f);
    }

    // Frees the reception slot for the next patient; the patient record stays until the visit ends
    void LeaveReception()
    {
        // Floor 0 holds the reception's patientID slots; writing 0 into a slot frees it.
        int[] receptionPatientID = floorDataHandler.saveLoadData.playerData.floors[0].room.patientID;
        for (int i = 0; i < receptionPatientID.Length; i++)
        {
            // Only the first slot holding this ID is cleared and saved; if no slot holds it,
            // nothing is saved.
            if (receptionPatientID[i] == patientDataHolder.patientID)
            {
                receptionPatientID[i] = 0;
                floorDataHandler.saveLoadData.SaveData();
                break;
            }
        }

        // Named "TBD" while still on the reception floor (see FloorDataHandler.TurnOnOrOffFloorLight)
        transform.SetParent(floorDataHandler.TBDPatientHolder.transform);
        gameObject.name = "TBD";
        visitStage = VisitStage.LeavingReception;
    }

    // Comes out of the door on the destination floor
    void EnterPatientRoom()
    {
        int floorNumber = patientDataHolder.goingToFloorNumber;
        // Floors are stacked by a fixed Y offset, counted from the y the patient has on the
        // reception floor. For example, floor 3 lands three offsets higher.
        float newY = transform.position.y + floorNumber * ConstVariable._newFloorYOffset;
        // Placed straight at the door's x, matching where LeavingReception stopped on the
        // reception floor.
        transform.position = new Vector2(doorX, newY);
        // The object's name becomes the floor number, e.g. "3".
        gameObject.name = floorNumber.ToString();

        targetX = GetRandomSpotInRoom();
        visitStage = VisitStage.GoingToRoom;
    }

    // The room is paid for the visit when staff are there to see the patient
    void FinishConsultation()
    {
        int floorNumber = patientDataHolder.goingToFloorNumber;
        int[] staffID = floorDataHandler.saveLoadData.playerData.floors[floorNumber].room.staffID;

        // Either of the room's two staff slots being non-zero is enough; with both at 0 the
        // patient leaves without paying and no stamina is used.
        if (staffID[0] != 0 || staffID[1] != 0)
        {
            floorDataHandler.moneyManager.AddMoneyAfterVisitng(floorNumber, patientDataHolder.isVIP);
            staffDataHandler.ProcessStaffStamina(floorNumber);
        }
    }

    void RemovePatientFromSaveData()
    {
        List<Patient> patients = floorDataHandler.patientSaveLoadData.patientData.patients;
        // Removes the first record with this ID and saves; with no match, both the list and the
        // file stay as they are.
        for (int i = 0; i < patients.Count; i++)
        {
            if (patients[i].patientID == patientDataHolder.patientID)
            {
                patients.RemoveAt(i);
                floorDataHandler.patientSaveLoadData.SavePatientData();
                break;
            }
        }
    }

    // Steps toward x on the current floor; true once there
    bool WalkTo(float x)
    {
        // The patient counts as arrived once within one step of x, so it never passes the target
        // or jitters around it. For example, a speed of 2 at a deltaTime of 0.02 gives a step of
        // 0.04.
        float step = movementSpeed * Time.deltaTime;
        float currentX = transform.position.x;

        if (currentX + step < x)
        {
            TurnRight();
            transform.position = new Vector2(currentX + step, transform.position.y);
            isWalking = true;
            return false;
        }
        else if (currentX - step > x)
        {
            TurnLeft();
            transform.position = new Vector2(currentX - step, transform.position.y);
            isWalking = true;
            return false;
        }

        isWalking = false;
        return true;
    }
}
