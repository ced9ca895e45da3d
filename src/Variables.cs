using UnityEngine;

public class Variables : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private WardSaveLoadData wardSaveLoadData;

    [Header("Floor Price")]
    public int floorPriceBase = 10000;      // CheckFloorPrice's price of floor 0, the upgrade price basis
    public int floorPriceIncrement = 5000;  // added to the floor price for each floor bought, and in CheckFloorPrice for each floor up

    [Header("Patients")]
    public float chanceToSpawnVIP = 5;      // percent, before fame and the marketing booster
    public float patientEnterHospitalTimeMin = 5;   // seconds
    public float patientEnterHospitalTimeMax = 10;

    [Header("Consumers")]
    public float consumerEnterHospitalTimeMin = 10; // seconds
    public float consumerEnterHospitalTimeMax = 20;
    public int consumerToExitHospitalCounter = 40;  // time in the room before leaving: covers the five buying rounds (10+6+7+8+9 s)

    // Upgrade price basis of a floor: grows with the floor number; callers multiply it by the room rank
    public int CheckFloorPrice(int floorNumber)
    {
        return floorPriceBase + floorNumber * floorPriceIncrement;
    }

    // After a floor is bought the next one costs more
    public void SetNewFloorPrice()
    {
        saveLoadData.playerData.floorPrice += floorPriceIncrement;
        saveLoadData.SaveData();
    }

    public void SetNewFloorPriceForPatientsWard()
    {
        wardSaveLoadData.wardData.floorPrice += floorPriceIncrement;
        wardSaveLoadData.SaveWardData();
    }
}
