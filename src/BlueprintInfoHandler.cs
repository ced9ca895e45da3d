/*
 * Fills the blueprint info panel for one room by loading its RoomSO from Resources under the
 * room-asset path plus the given name. It then writes the room's name, portrait, description,
 * per-level knowledge and fame figures, and its two required-staff icons into the serialized UI
 * references.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlueprintInfoHandler : MonoBehaviour
{
    //room name, room image, room description, room knowledge point, room fame point, staff required

    [SerializeField] private TextMeshProUGUI roomName;
    [SerializeField] private Image blueprintIcon;
    [SerializeField] private SOCacheLoader soCacheLoader; 
    [SerializeField] private TextMeshProUGUI roomDescription;
    [SerializeField] private Image leftStaffIcon;
    [SerializeField] private Image rightStaffIcon;
    [SerializeField] private GameObject knowledgeList;
    [SerializeField] private GameObject fameList;

    [Header("Sprite")]
    [SerializeField] private Sprite assistantSprite;
    [SerializeField] private Sprite doctorSprite;
    [SerializeField] private Sprite nurseSprite;
    [SerializeField] private Sprite surgeonSprite;
    [SerializeField] private Sprite chefSprite;
    [SerializeField] private Sprite janitorSprite;
    [SerializeField] private Sprite securitySprite;
    [SerializeField] private Sprite allStaffSprite;

    /// <summary>
    /// The name is used both as the Resources file name and as the shown title, so it must match
    /// the asset name exactly. The RoomSO must have at least two staffRequired entries, because the
    /// left icon reads index 0 and the right icon reads index 1.
    /// </summary>
    public void UpdateBlueprintInfoCanvas(string newRoomName)
    {
        RoomSO newRoomSO = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + newRoomName);
        roomName.text = newRoomName;

        blueprintIcon.sprite = newRoomSO.blueprintPotrait;
        roomDescription.text = newRoomSO.description;

        UpdateRoomStats(newRoomSO.roomStats);

        leftStaffIcon.sprite = GetStaffRequiredSprite(newRoomSO.staffRequired[0]);
        rightStaffIcon.sprite = GetStaffRequiredSprite(newRoomSO.staffRequired[1]);
    }

    /// <summary>
    /// Walks the knowledge list's children and writes one value per child. This needs at least as
    /// many roomStats entries and fame-list children as there are knowledge-list children.
    /// </summary>
    private void UpdateRoomStats(RoomStats[] roomStats)
    {
        for (int i = 0; i < knowledgeList.transform.childCount; i++)
        {
            // The knowledge figure is the rounded midpoint of the income range. For example, min
            // 10 and max 20 shows 15.
            int knowledgePoint = Mathf.RoundToInt((roomStats[i].minIncome + roomStats[i].maxIncome) / 2);
            knowledgeList.transform.GetChild(i).GetComponent<TextMeshProUGUI>().text = knowledgePoint.ToString();

            fameList.transform.GetChild(i).GetComponent<TextMeshProUGUI>().text = roomStats[i].fame.ToString();
        }
    }

    /// <summary>
    /// Returns null for any job title without a case below, which leaves that icon with no sprite.
    /// </summary>
    private Sprite GetStaffRequiredSprite(JobTitle newJobTitle)
    {
        switch (newJobTitle)
        {
            case JobTitle.Assistants:
                return assistantSprite;
            case JobTitle.Doctors:
                return doctorSprite;
            case JobTitle.Nurses:
                return nurseSprite;
            case JobTitle.Surgeons:
                return surgeonSprite;
            case JobTitle.Securities:
                return securitySprite;
            case JobTitle.Chefs:
                return chefSprite;
            case JobTitle.Janitors:
                return janitorSprite;
            case JobTitle.Any:
                return allStaffSprite;
            default:
                return null;
        }
    }
}
