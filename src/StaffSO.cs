/*
 * Editor-created staff template: type, job, title, name, description, portrait, walking frames and
 * base stats, which StaffDataHolder copies into spawned staff.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Staff", menuName = "Staff")]
public class StaffSO : ScriptableObject
{
    public HoomanType hoomanType;
    public SoCacheloader jobType;
    public JobTitle jobTitle;
    public string staffName;
    public string description;
    public Sprite sprite;
    public Sprite[] walkingSprite;
    public StaffStats employeeStats;
}
