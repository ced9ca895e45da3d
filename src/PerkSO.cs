using UnityEngine;

[CreateAssetMenu(fileName = "New Perk", menuName = "Perk")]
[System.Serializable] //allow it to display in inspector
public class PerkSO : ScriptableObject
{
    public PerkID perkID;
    public string perkName;
    public int floorNumber;
    public string perkDescription;
    public Sprite perkIcon;
}
