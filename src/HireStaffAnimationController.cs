/*
 * Lets the player confirm a vehicle during a staff hire animation and closes the canvas once the
 * Animator reaches the clip named AnimationEnd. Each frame, a left click is routed by this
 * GameObject's own name to a handler; clicks on any other canvas name are ignored. The handler
 * acts only while its arrow clip is playing: it swaps the engine sound for a select sound and
 * fires a vibrate trigger. When the end clip plays, the canvas hides itself, sets
 * animationIsFinished and shows bG.
 */
using UnityEngine;

/// <summary>
/// This Script is attached to 1, 9 and 20 StaffAnimCanvas.
/// This script is responsible For User Selected Staff Animation.
/// </summary>
public class HireStaffAnimationController : MonoBehaviour
{
    [SerializeField]
    private SoundManager soundManager;
    [SerializeField]
    private Animator myAnim;
    [SerializeField]
    private GameObject bG;
    [SerializeField]
    private GameObject vehicle;
    public bool animationIsFinished;

    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            switch (gameObject.name)
            {
                case "1StaffAnimCanvas":
                    Process1StaffAnimationCanvas();
                    break;
                case "9StaffAnimCanvas":
                    Process9StaffAnimationCanvas();
                    break;
                default:
                    break;
            }
        }

        // Reads the first clip on layer 0, so at least one clip must be playing there for the
        // index to be valid.
        if (myAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "AnimationEnd")
        {
            gameObject.SetActive(false);
            animationIsFinished = true;
            bG.SetActive(true);
        }
    }

    private void Process1StaffAnimationCanvas() 
    {
        // Clicks made before or after the arrow clip are ignored, so the trigger fires only while
        // the arrow is showing.
        if (myAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "ArrowAnimation")
        {
            soundManager.StopTaxiEngineSFX();
            soundManager.PlayVehicleSelectSFX();
            myAnim.SetTrigger("TaxiVibrate");
        }
    }

    private void Process9StaffAnimationCanvas()
    {
        if (myAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "BusArrowAnimation")
        {
            soundManager.StopBusEngineSFX();
            soundManager.PlayVehicleSelectSFX();
            myAnim.SetTrigger("BusVibrate");
        }
    }

    /// <summary>
    /// Shows bG and vehicle again but leaves animationIsFinished unchanged.
    /// </summary>
    internal void ResetAnimationGO()
    {
        bG.SetActive(true);
        vehicle.SetActive(true);
    }
}
