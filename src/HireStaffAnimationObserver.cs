/*
 * Receives string messages from animation events on the hiring animations and, when a message
 * matches an expected text exactly, asks the assigned SoundManager to play the matching sound
 * effect; any other message is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class HireStaffAnimationObserver : MonoBehaviour
{
    [SerializeField] private SoundManager soundManager;

    public void StartLeafAnimation(string message)
    {
        if (message.Equals("Starting Leaf Animation"))
        {
            // SOUND EFFECT
            soundManager.PlayMagicPoofSFX();
        }
    }

    /// <summary>
    /// Two animation events share this handler, and the message string decides whether the arriving
    /// sound or the engine sound plays.
    /// </summary>
    public void BusAnimationObserver(string message)
    {
        if (message.Equals("Bus arriving"))
        {
            soundManager.PlayBusArrivingSFX();
        }
        
        else if (message.Equals("Bus engine"))
        {
            soundManager.PlayBusEngineSFX();
        }
    }

    public void TaxiAnimationObserver(string message)
    {
        if (message.Equals("Taxi arriving"))
        {
            soundManager.PlayTaxiArrivingSFX();
        }
        
        else if (message.Equals("Taxi engine"))
        {
            soundManager.PlayTaxiEngineSFX();
        }
    }
}
