using UnityEngine;

public class TapToDisableGamobject : MonoBehaviour
{
    private bool isClosingEnabled;

    // Called once the staff is shown: from then on a tap closes the canvas
    public void EnableClosingStaffObtainedCanvas()
    {
        isClosingEnabled = true;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            TapOnCanvas();
        }
    }

    // A tap on the canvas
    public void TapOnCanvas()
    {
        if (isClosingEnabled)
        {
            gameObject.SetActive(false);
        }
    }

    // Closed by a tap or by a menu reset: the next showing waits for its own enable
    private void OnDisable()
    {
        isClosingEnabled = false;
    }
}
