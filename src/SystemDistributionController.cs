/*
 * Marks the build as mobile for every script reading the static isMobile, which Awake sets true
 * unconditionally, and shows the inspector-set version string on Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SystemDistributionController : MonoBehaviour
{
public static bool isMobile;

    [SerializeField] private string versionControl;
    [SerializeField] private TextMeshProUGUI versionControlText;

    [SerializeField] private GameObject mainTitleCanvas;
    [SerializeField] private GameObject background;
    [SerializeField] private Sprite standardBG;
    [SerializeField] private Sprite iphoneXBG;

    private void Awake()
    {
        isMobile = true;
    }

    private void Start()
    {

        versionControlText.text = versionControl;
    }
}
