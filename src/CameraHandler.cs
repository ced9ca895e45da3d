using UnityEngine;

public class CameraHandler : MonoBehaviour
{
    // True while a menu is open, so taps on the floors are ignored.
    public static bool isInMenu;
}
