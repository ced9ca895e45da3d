/*
 * Hides the beta letter canvas when its close button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetaTestControlHandler : MonoBehaviour
{
    [SerializeField]
    GameObject betaLetterCanvas;

    public void CloseBetaLetterCanvasButton()
    {
        betaLetterCanvas.SetActive(false);
    }
}
