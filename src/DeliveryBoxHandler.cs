/*
 * Plays room-upgrade sounds on animation messages. Once the box sprite has faded out, it tints the
 * floor's furniture by whether staff are assigned, triggers the furniture spawn animation and
 * destroys the box.
 */
using UnityEngine;

public class DeliveryBoxHandler : MonoBehaviour
{
    public GameObject furnitureGO;
    public int floorNumber;
    public SaveLoadData saveLoadData;
    public WardSaveLoadData wardSaveLoadData;
    public HospitalType hospitalType;
    public SoundManager soundManager;
    private bool floorChecked = false;

    public void StartBoxPopping(string message)
    {
        // The message must match "Start" or "End" exactly; any other value plays nothing.
        if (message.Equals("Start"))
        {
            soundManager.PlayUpgradeRoom01SFX();
        }
        else if (message.Equals("End"))
        {
            soundManager.PlayUpgradeRoom02SFX();
        }
    }

    private void Update()
    {
        // Fires when alpha drops to 0.05 or lower; floorChecked stops it from running again before
        // Destroy takes effect at the end of the frame.
        if (this.GetComponent<SpriteRenderer>().color.a <= 0.05f && !floorChecked)
        {
            int[] staffIDInRoom = new int[2];
            // For any other hospital type, the two-zero default array is kept, which gives the
            // dimmed result.
            if (hospitalType == HospitalType.MiniHospital)
            {
                staffIDInRoom = saveLoadData.playerData.floors[floorNumber].room.staffID;
            }
            else if (hospitalType == HospitalType.PatientsWard)
            {
                staffIDInRoom = wardSaveLoadData.wardData.wards[floorNumber].staffID;
            }
            // Both slots at zero means no staff, so the furniture is dimmed to half grey; any
            // non-zero ID gives full white.
            if (staffIDInRoom[0] == 0 && staffIDInRoom[1] == 0)
            {
                this.furnitureGO.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            }
            else
            {
                this.furnitureGO.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
            }
            this.floorChecked = true;
            this.furnitureGO.GetComponent<Animator>().SetTrigger("SpawnFurniture");
            Destroy(this.gameObject);
        }
    }
}
