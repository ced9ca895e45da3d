/*
 * Runs a blueprint reveal sequence driven by named animation events and left mouse clicks.
 * Animation events call Blueprint9Observer with a message string, which plays a sound or switches
 * scene objects on or off. Two flags set there, isArrow and isStampAnimFinish, let Update turn the
 * next click into the next step. The expected order is: table shine, file appears, arrow shows, a
 * tap shows the stamp, the stamp finishes, a tap shows the leaves, and the finish message restores
 * the table and hides the holder.
 */
using UnityEngine;

/// <summary>
/// This Script is attached to BlueprintAnimHolder.
/// This Script Observe Events from Animation and Call Relevant Function.
/// </summary>
public class Blueprint9AnimObserver : MonoBehaviour
{
    [SerializeField]
    private SoundManager soundManager;
    [SerializeField]
    private GameObject blueprint9AnimHolder;
    [SerializeField]
    private GameObject table;
    [SerializeField]
    private GameObject arrow;
    private bool isArrow;
    [SerializeField]
    private GameObject file;
    [SerializeField]
    private GameObject stamp;
    [SerializeField]
    private GameObject tapToContinue;
    [SerializeField]
    private GameObject leaves;
    private bool isStampAnimFinish;

    /// <summary>
    /// Each message must match the animation event text exactly, including case; any other string
    /// falls to the default case and does nothing.
    /// </summary>
    public void Blueprint9Observer(string message)
    {
        switch (message)
        {
            case "Table shine Start":
                soundManager.PlayBlueprintAppearingSFX();
                break;
            case "Table shine finish":
                file.SetActive(true);
                break;
            case "File Move to initial finish":
                arrow.SetActive(true);
                // Arms Update so that the next click swaps the arrow for the stamp.
                isArrow = true;
                break;
            case "Stamp Start":
                soundManager.PlayStampSFX();
                break;
            case "Stamp Finish":
                tapToContinue.SetActive(true);
                isStampAnimFinish = true;
                break;
            case "Leaf Animation Start":
                soundManager.PlayMagicPoofSFX();
                break;
            case "Finish 9 Blueprint Anim":
                leaves.SetActive(false);
                // Brings back the table that the post-stamp tap hid.
                table.SetActive(true);
                blueprint9AnimHolder.SetActive(false);
                break;
            default:
                break;
        }
    }

    private void Update()
    {
        // This branch is checked before the arrow branch, so one click advances at most one step.
        // Clearing the flag makes later clicks do nothing until the stamp finishes again.
        if(Input.GetMouseButtonDown(0) && isStampAnimFinish)
        {
            table.SetActive(false);
            file.SetActive(false);
            isStampAnimFinish = false;
            stamp.SetActive(false);
            tapToContinue.SetActive(false);
            leaves.SetActive(true);
        }
        else if(isArrow && Input.GetMouseButtonDown(0))
        {
            isArrow = false;
            arrow.SetActive(false);
            stamp.SetActive(true);
        }
    }
}
