/*
 * Defines the serializable patient records kept in the JSON save and the per-instance component
 * that carries a spawned patient's data and shows its reward effects. PatientJsonWrapper wraps
 * PatientData, whose list holds Patient records. PatientDataHolder is filled in by the spawner
 * after instantiation and loads the patient's ScriptableObject by name. It attaches movement, and
 * on a paid visit spawns money, staff and VIP icons as children so they follow the patient.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// <para>Patient classes and methods to handle data modification buy Patient</para>
/// 
/// <para>JSON Wrapper</para>
/// <seealso cref="PatientData">PatientData</seealso>
/// 
/// <para>Patient class for holding instance of Patient</para>
/// <seealso cref="Patient">Patient</seealso>
/// 
/// <para>PatientDataHolder class to handle patient class</para>
/// <seealso cref="PatientDataHolder">PatientDataHolder</seealso>
/// </summary>



// Serializable class for wrapping JSON
[Serializable]
public class PatientJsonWrapper
{
    /// <summary>
    /// JsonUtility serializes an object at the top level, not a bare list, so the list is reached
    /// through this wrapper.
    /// </summary>
    public PatientData patientData;

}



// Serializable class for holding data
[Serializable]
public class PatientData
{
    /// <summary>
    /// Initialized so a fresh store holds an empty list rather than null.
    /// </summary>
    public List<Patient> patients = new List<Patient>();
}



// Serializable class for Patient Instance
[Serializable]
public class Patient
{
    /// <summary>
    /// Always nonzero once assigned, because 0 in a floor's patient slot means empty.
    /// </summary>
    public int patientID;
    public string patientName;
    public string goingToFloorName;
    /// <summary>
    /// Index into the player's floor list, set when the patient is routed; goingToFloorName holds
    /// that room's name.
    /// </summary>
    public int goingToFloorNumber;
    public bool isVIP;
    /// <summary>
    /// The initializer runs for both constructors, so every new record starts off any floor.
    /// </summary>
    public int floorNumber = 999;   // 999 means the Patient is not on any particular floor (i.e. Not Fighting Disease Yet)


    public Patient()
    {

    }

    public Patient(string newPatientName)
    {
        patientName = newPatientName;
    }
}


public class PatientDataHolder : MonoBehaviour
{

    [SerializeField] private GameObject moneyGO;
    [SerializeField] private GameObject staff2Bonus;
    [SerializeField] private GameObject vipBonus;
    [SerializeField] private GameObject vipCard;
    [SerializeField] private GameObject textBox;
    [SerializeField] private GameObject eventGO;


    public PatientSO patientSO;
    public string patientName;
    public int patientID;
    public int goingToFloorNumber;

    public bool isBothStaffWorking = false;

    public bool isVIP;
    public bool textBoxSpawned;


    /// <summary>
    /// The resource path is built from the name, so patientName must match a PatientSO asset under
    /// that folder, or patientSO is null. Each instance gets its own movement controller with a
    /// speed between 0.25 and 0.35.
    /// </summary>
    public void LoadScriptableObjectIntoPatient(GameObject newPatient, string patientName)
    {
        // Load ScriptableObject
        patientSO = Resources.Load<PatientSO>(ConstVariable._scriptableObjectPathForPatient + "/" + patientName);



        newPatient.AddComponent<PatientMovementController>();
        newPatient.GetComponent<PatientMovementController>().movementSpeed = UnityEngine.Random.Range(0.25f, 0.35f);

    }

    /// <summary>
    /// Money is always shown. The extra icons depend on isBothStaffWorking and isVIP, which the
    /// spawner sets before this call.
    /// </summary>
    public void SpawnBonusIcon(int moneyReceive)
    {

        // Spawn Money
        InstantiateMoneyGO(moneyReceive);

        
        if(isBothStaffWorking && !isVIP)
        {       // 2) Staff Bonus Alone
            Spawn2StaffBonus();
        }
        else if(isBothStaffWorking && isVIP)
        {       // 3) Staff Bonus + Vip Bonus
            Spawn2StaffBonus();
            SpawnVipBonus();
        }
        else if(!isBothStaffWorking && isVIP)
        {       // 4) Vip Bonus Alone
            // Spawn Vip Bonus
            SpawnVipBonus();
            
        }
        else if(!isBothStaffWorking && !isVIP)
        {       // 1) Money Alone

            // Nothing to spawn!


        }

    }

    /// <summary>
    /// The amount text sits two children deep in the money prefab, so that prefab layout is
    /// required.
    /// </summary>
    private void InstantiateMoneyGO(int moneyReceive)
    {
        GameObject newMoneyGO = Instantiate(moneyGO);                           // Define MoneyGo
        newMoneyGO.transform.parent = this.gameObject.transform;                // Anchor Child to Parent
        newMoneyGO.transform.position = this.gameObject.transform.position;     // Determine Spawn Point
        newMoneyGO.transform.GetChild(0).transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = "$" + moneyReceive;        // Pass money value to UI Script
    }


    private void Spawn2StaffBonus()
    {
        GameObject newStaffBonusGO = Instantiate(staff2Bonus);                           // Define Staff Bonus
        newStaffBonusGO.transform.parent = this.gameObject.transform;                // Anchor Child to Parent
    }

    private void SpawnVipBonus()
    {
        GameObject newVipBonusGO = Instantiate(vipBonus);                           // Define Vip Bonus
        newVipBonusGO.transform.parent = this.gameObject.transform;                // Anchor Child to Parent

        GameObject vipCardGO = Instantiate(vipCard);                              // Define Vip Card
        vipCardGO.transform.parent = this.gameObject.transform;                   // Anchor Child to Parent

        // Each VIP bonus also credits one VIP card, with the currency manager looked up by
        // FindObjectOfType at call time.
        FindObjectOfType<CurrencyManager>().AddVIPCard(1);



    }


    /// <summary>
    /// The bubble sits 0.55 units above the patient. Its sprite shares the patient's sorting order
    /// and its canvas is one higher, so the text draws over the bubble. Once textBoxSpawned is
    /// true, later messages are ignored.
    /// </summary>
    public void SpawnTextBox(string message)
    {
        // Only create the TextBox once

        if(!textBoxSpawned)
        {
            GameObject textBoxGO = Instantiate(textBox);                // Define TextBox
            textBoxGO.name = "TextBox";
            textBoxGO.transform.parent = this.gameObject.transform;     // Anchor Child to Parent
            textBoxGO.transform.position = new Vector2(transform.position.x, transform.position.y + 0.55f);
            textBoxGO.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = transform.GetComponent<SpriteRenderer>().sortingOrder;
            textBoxGO.transform.GetChild(1).transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = message;
            textBoxGO.transform.GetChild(1).GetComponent<Canvas>().sortingOrder = transform.GetComponent<SpriteRenderer>().sortingOrder + 1;
            textBoxSpawned = true;
        }
        
    }

    public void SpawnEventBonus()
    {
        GameObject newEventGO = Instantiate(eventGO);                           // Define Event Bonus
        newEventGO.transform.parent = this.gameObject.transform;                // Anchor Child to Parent

        // Refreshes the event currency display right after the icon is spawned.
        FindObjectOfType<EventMenuControlHandler>().UpdateEventCurrencyUI();
        
    }



}
