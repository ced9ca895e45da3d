/*
 * Raises lift patient requests on a 60 to 89 second countdown. The request fires when the
 * countdown expires while the hospital has more than ten floors, a staffed reception and a medical
 * facility above floor 0, the bottom menu is not on Shop or Lift, and no system menu is open. It
 * then enables the lift button, picks a random medical facility floor, shows its number, gives the
 * stretcher a random sprite and shows a notification. While liftIsOperating is set, no further
 * requests are raised. The public fade methods run the stretcher's fade coroutines, and fading out
 * closes the lift door.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MasterLiftPatientSpawnerHandler : MonoBehaviour
{
    [SerializeField] OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] Animator paramedicStretcherAnimator;
    FloorLiftHandler floorLiftHandler;
    [SerializeField] SaveLoadData saveLoadData;
    [SerializeField] GameObject paramedicStretcher;
    [SerializeField] TextMeshProUGUI floorToGoText;

    // SriptableObject Data
    [SerializeField] SOCacheLoader soCacheLoader;

    // Milestone
    [SerializeField] MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] TutorialControlHandler tutorialControlHandler;
    [SerializeField] GameObject liftNotification;
    [SerializeField] SystemMenuControlHandler systemMenuControlHandler;

    public bool liftIsOperating = false;

    int liftFloorToGo = 0;

    float patientLiftCounter;

    // Start is called before the first frame update
    void Start()
    {
        floorLiftHandler = GetComponent<FloorLiftHandler>();
        patientLiftCounter = RandomLiftPatientCounter(); 
    }

    // Update is called once per frame
    void Update()
    {
        patientLiftCounter -= Time.deltaTime;
        // FindIndex starting at 1 skips the reception on floor 0, which also guarantees the floor
        // pool built below is non-empty.
        if (saveLoadData.playerData.floors.Count>10 && liftIsOperating == false && patientLiftCounter <= 0  && isReceptionActive() == true && saveLoadData.playerData.floors.FindIndex(1, f => f.room.roomType == RoomType.MedicalFacility) != -1 && overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Shop
                && overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Lift && !systemMenuControlHandler.GetIsInSystemMenu()
            )
        {
            floorLiftHandler.EnableLiftButton();
            SearchForConsultationRoomAndAssignFloor();
            liftIsOperating = true;
            patientLiftCounter = RandomLiftPatientCounter();

            paramedicStretcher.GetComponent<SpriteRenderer>().sprite = soCacheLoader.patientLiftSprites[Random.Range(0, soCacheLoader.patientLiftSprites.Length)];
            liftNotification.SetActive(true);
        }
        else if(patientLiftCounter <= 0)
        {
            patientLiftCounter = RandomLiftPatientCounter();
        }
    }

    bool isReceptionActive()
    {
        Room reception = saveLoadData.playerData.floors[0].room;
        // Reception is active when either staff slot on floor 0 holds a non-zero ID.
        if (reception.staffID[0] != 0 || reception.staffID[1] != 0)
        {
            return true;
        }
        return false;
    }

    void SearchForConsultationRoomAndAssignFloor()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        List<int> consulationRoomFloorNumberPool = new List<int>();        
        // Starts at 1 so reception is never chosen as a destination.
        for (int i = 1; i < floors.Count; i++)
        {
            if (floors[i].room.roomType == RoomType.MedicalFacility)
            {
                consulationRoomFloorNumberPool.Add(i);
            }
        }
        liftFloorToGo = consulationRoomFloorNumberPool[Random.Range(0, consulationRoomFloorNumberPool.Count)];
        floorToGoText.text = liftFloorToGo.ToString();
    }

    IEnumerator ClearToSolidAlpha_ParamedicStretcher()
    {
        var alpha = 0.0f;
        var targetAlpha = 1.0f;
        while (alpha < targetAlpha)
        {
            // Alpha rises by twice the smoothed frame time per step, so the fade takes about half
            // a second before the floor box pops.
            alpha += Time.smoothDeltaTime * 2;
            Color newAlpha = new Color(1f, 1f, 1f, alpha);
            paramedicStretcher.GetComponent<SpriteRenderer>().color = newAlpha;
            yield return new WaitForSeconds(Time.smoothDeltaTime);
        }
        paramedicStretcherAnimator.enabled = true;
        paramedicStretcherAnimator.SetTrigger("PopFloorBox");
    }

    IEnumerator SolidToClearAlpha_ParamedicStretcher()
    {

        var alpha = 1.0f;
        var targetAlpha = 0.0f;
        while (alpha > targetAlpha)
        {
            alpha -= Time.smoothDeltaTime * 2;
            Color newAlpha = new Color(1f, 1f, 1f, alpha);
            paramedicStretcher.GetComponent<SpriteRenderer>().color = newAlpha;
            yield return new WaitForSeconds(Time.smoothDeltaTime);
        }
        // Once the stretcher is fully clear, the lift door closes.
        floorLiftHandler.CloseLiftDoor();
    }
    
    public void ParamedicStretcherFadeIn()
    {
        StartCoroutine(ClearToSolidAlpha_ParamedicStretcher());
    }

    public void ParamedicStretcherFadeOut()
    {
        StartCoroutine(SolidToClearAlpha_ParamedicStretcher());
    }

    public int GetLiftFloorToGo()
    {
        return liftFloorToGo;
    }

    int RandomLiftPatientCounter()
    {
        // Integer Random.Range excludes 90, so waits are whole seconds from 60 to 89.
        return Random.Range(60, 90);
    }
}
