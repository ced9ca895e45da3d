using System.Collections.Generic;
using UnityEngine;

public class SOCacheLoader : MonoBehaviour
{
    public StaffSO[] allSoCache; 
    public StaffSO[] doctorSOCache;
    public StaffSO[] surgeonSOCache;
    public StaffSO[] nurseSOCache;
    public StaffSO[] miscSoCache;

    public StaffSO[] specialStaffSOCache;
    public PatientSO[] patientSOCache;
    public PatientSO[] inPatientSOCache;
    public RoomSO[] roomSoCache;
    public QuestSO[] questSoCache;
    public MilestoneSO[] playerMilestoneSoCache;
    public MilestoneSO[] roomMilestoneSoCache;
    public MilestoneSO[] staffMilestoneSoCache;
    public MilestoneSO[] patientMilestoneSoCache;

    public SkinSO[] skinsSoCache;

    public LetterSO[] letterSoCache; 

    public Sprite[] patientLiftSprites;

    private void Awake()
    {
        allSoCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee); //Put a file on StaffSO
        doctorSOCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/Doctor"); //Put a file on StaffSO
        surgeonSOCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/Surgeon"); //Put a file on StaffSO
        nurseSOCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/Nurse"); //Put a file on StaffSO
        miscSoCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/Misc"); //Put a file on StaffSO

        specialStaffSOCache = Resources.LoadAll<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/XSpecial"); //Put a file on StaffSO

        patientSOCache = Resources.LoadAll<PatientSO>(ConstVariable._scriptableObjectPathForPatient); //Put a file on PatientSO
        inPatientSOCache = Resources.LoadAll<PatientSO>(ConstVariable._scriptableObjectPathForInPatient); //Put a file on PatientSO
        roomSoCache = Resources.LoadAll<RoomSO>(ConstVariable._scriptableObjectPathForRoom); //Put a file on RoomSO
        questSoCache = Resources.LoadAll<QuestSO>(ConstVariable._scriptableObjectPathForQuest); //Put a file on QuestSO

        playerMilestoneSoCache = Resources.LoadAll<MilestoneSO>(ConstVariable._scriptableObjectPathForMilestone + "/Player"); //Put a file on MilestoneSO
        roomMilestoneSoCache = Resources.LoadAll<MilestoneSO>(ConstVariable._scriptableObjectPathForMilestone + "/Room"); //Put a file on MilestoneSO
        staffMilestoneSoCache = Resources.LoadAll<MilestoneSO>(ConstVariable._scriptableObjectPathForMilestone + "/Staff"); //Put a file on MilestoneSO
        patientMilestoneSoCache = Resources.LoadAll<MilestoneSO>(ConstVariable._scriptableObjectPathForMilestone + "/Patient"); //Put a file on MilestoneSO

        letterSoCache = Resources.LoadAll<LetterSO>(ConstVariable._scriptableObjectPathForLetter); //Put a file on LetterSO

        patientLiftSprites = Resources.LoadAll<Sprite>(ConstVariable._spritePathForLiftPatient);
        
        skinsSoCache = Resources.LoadAll<SkinSO>(ConstVariable._scriptableObjectPathForSkin);

        DeleteSpecialStaffFromList(ref miscSoCache, "Venus");
        DeleteSpecialStaffFromList(ref allSoCache, "Venus");
    }

    private void DeleteSpecialStaffFromList(ref StaffSO[] newStaffSoCache, string newStaffName)
    {
        List<StaffSO> staffSoCacheCopy = new List<StaffSO>();

        for(int i = 0; i < newStaffSoCache.Length; i++)
        {
            if(newStaffSoCache[i].staffName != newStaffName)
            {
                staffSoCacheCopy.Add(newStaffSoCache[i]);
            }
        }
        newStaffSoCache = staffSoCacheCopy.ToArray();
    }
}
