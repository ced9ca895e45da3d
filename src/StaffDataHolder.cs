/*
 * Per-employee component: LoadScriptableObjectIntoStaff loads the staff asset from Resources and
 * adds a movement controller, and Start then copies that asset's name, job, stats and sprite into
 * the local fields the getters return.
 */
using UnityEngine;

public class StaffDataHolder : MonoBehaviour
{
    public HospitalType staffHospitalType;

    [SerializeField]
    public StaffSO staffSO;
    [SerializeField]
    string employeeName;
    [SerializeField]
    SoCacheloader jobType;
    [SerializeField]
    StaffStats employeeStats;

    [SerializeField]
    Sprite employeeSprite;

    void Start()
    {
        //Set Staff Variables
        employeeName = staffSO.staffName;
        jobType = staffSO.jobType;
        employeeStats = staffSO.employeeStats;
        employeeSprite = staffSO.sprite;
    }

    public void LoadScriptableObjectIntoStaff(GameObject newEmployee, string employeeName, SoCacheloader newJobType)
    {
        // The path is the employee asset folder, then the job type's enum name, then the staff
        // name.
        staffSO = Resources.Load<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/" + newJobType.ToString() + "/" + employeeName);

        newEmployee.AddComponent<StaffMovementController>();
        newEmployee.GetComponent<StaffMovementController>().movementSpeed = Random.Range(0.2f, 0.3f);
    }

    public string GetEmployeeName()
    {
        return employeeName;
    }

    public Sprite GetEmployeeSprite()
    {
        return employeeSprite;
    }
}
