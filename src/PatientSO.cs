/*
 * Asset type holding a patient kind's name, gender, age range, description and sprites; the
 * patient holder loads one from Resources by patientName.
 */
using UnityEngine;

/// <summary>
/// <para>Create ScriptableObject for Patient </para>
/// </summary>



[CreateAssetMenu(fileName = "New Patient", menuName = "Patient")]
public class PatientSO : ScriptableObject
{
    public HoomanType hoomanType;
    public PatientGender patientGender;
    public string patientName;
    public string description;
    public int minAge;
    public int maxAge;
    public Sprite sprite;
    public Sprite[] walkingSprite;

}
