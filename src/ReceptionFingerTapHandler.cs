/*
 * Sets the alpha of this object's Image every frame until the basic tutorial is marked done, after
 * which the object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReceptionFingerTapHandler : MonoBehaviour {
    [SerializeField]
    private MilestoneSaveLoadData milestoneSaveLoadData;

    private void Update() {
        if (milestoneSaveLoadData.milestoneData.isBasicTutorialDone) {
            Destroy(gameObject);
        }
        else {
            // The image is opaque only when floor 0 is selected, CameraHandler reports being in a
            // menu, and the milestone named "New Hire" is achieved; the other cases set alpha to
            // 0. If no milestone has that name, the color is left as it was.
            if (FloorDataHandler.currentFloorSelected == 0 && CameraHandler.isInMenu) {
                foreach (Milestone milestone in milestoneSaveLoadData.milestoneData.milestones) {
                    if (milestone.milestoneName == "New Hire") {
                        // Check if the milestone is achieved
                        if (milestone.isAchieved) {
                            gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        }
                        else {
                            gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                        }

                        break;
                    }
                }
            }
            else {
                gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
        }
    }
}
