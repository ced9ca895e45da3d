/*
 * Fills one perk row's two slots with the icon, name and description of its assigned PerkSO
 * assets. The setters only store the assets and Start paints them once, so they must run before
 * Start for their perks to appear, and later calls leave the shown UI unchanged.
 */
using UnityEngine;
using TMPro;

public class PerkSlotHandler : MonoBehaviour
{
    [SerializeField] private PerkSO leftPerk;
    [SerializeField] private PerkSO rightPerk;

    private GameObject leftSlot;
    private GameObject rightSlot;

    // Start is called before the first frame update
    void Start()
    {
        InitPerkSlot();
    }

    void InitPerkSlot()
    {
        // Children 1 and 2 are the left and right slots; inside each, child 0 is the icon, child 1
        // the name and child 2 the description.
        leftSlot = this.transform.GetChild(1).gameObject;
        rightSlot = this.transform.GetChild(2).gameObject;

        leftSlot.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = leftPerk.perkIcon;
        rightSlot.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = rightPerk.perkIcon;

        // Sizes each icon to its sprite's own pixel size, e.g. a 48×32 sprite gets a 48×32
        // RectTransform.
        leftSlot.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(leftPerk.perkIcon.rect.width, leftPerk.perkIcon.rect.height);
        rightSlot.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(rightPerk.perkIcon.rect.width, rightPerk.perkIcon.rect.height);

        leftSlot.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = leftPerk.perkName;
        rightSlot.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = rightPerk.perkName;

        leftSlot.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = leftPerk.perkDescription;
        rightSlot.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = rightPerk.perkDescription;
    }

    public void SetLeftPerkSO(PerkSO newPerk)
    {
        leftPerk = newPerk;
    }

    public void SetRightPerkSO(PerkSO newPerk)
    {
        rightPerk = newPerk;
    }
}
