/*
 * Switches the staff menu between its all, doctor, surgeon, nurse and misc pages from tab button
 * handlers. Each handler shows exactly one page, raises its own tab, lowers the others and closes
 * the status, confirmation and passive popups so none stays open over the new page.
 */
using UnityEngine;

public class StaffMenuControlHandler : MonoBehaviour
{
    [SerializeField]
    GameObject staffStatusCanvas;

    [SerializeField]
    GameObject confirmationPopupCanvas;

    [SerializeField]
    GameObject allStaffPage;

    [SerializeField]
    GameObject staffPassiveCanvas;

    [Header("Doctor")]
    [SerializeField]
    GameObject doctorPage;

    [SerializeField]
    RectTransform doctorTab;

    [Header("Surgeon")]
    [SerializeField]
    GameObject surgeonPage;

    [SerializeField]
    RectTransform surgeonTab;

    [Header("Nurse")]
    [SerializeField]
    GameObject nursePage;

    [SerializeField]
    RectTransform nurseTab;

    [Header("Misc")]
    [SerializeField]
    GameObject miscPage;

    [SerializeField]
    RectTransform miscTab;

    /// <summary>
    /// The all tab has no RectTransform here, so selecting it only lowers the four category tabs.
    /// </summary>
    public void AllTabButton()
    {
        StaffTabButton(true, false, false, false, false);
        ResetDoctorTabAnimation();
        ResetSurgeonTabAnimation();
        ResetNurseTabAnimation();
        ResetMiscAnimation();

        CloseAllPopup();
    }

    public void DoctorTabButton()
    {
        StaffTabButton(false, true, false, false, false);
        PlayDoctorTabAnimation();
        ResetSurgeonTabAnimation();
        ResetNurseTabAnimation();
        ResetMiscAnimation();

        CloseAllPopup();
    }

    public void SurgeonTabButton()
    {
        StaffTabButton(false, false, true, false, false);
        PlaySurgeonTabAnimation();
        ResetDoctorTabAnimation();
        ResetNurseTabAnimation();
        ResetMiscAnimation();

        CloseAllPopup();
    }

    public void NurseTabButton()
    {
        StaffTabButton(false, false, false, true, false);
        PlayNurseAnimation();
        ResetDoctorTabAnimation();
        ResetSurgeonTabAnimation();
        ResetMiscAnimation();

        CloseAllPopup();
    }

    public void MiscTabButton()
    {
        StaffTabButton(false, false, false, false, true);
        PlayMiscAnimation();
        ResetDoctorTabAnimation();
        ResetSurgeonTabAnimation();
        ResetNurseTabAnimation();

        CloseAllPopup();
    }

    /// <summary>
    /// Flags map one to one onto the pages; every handler passes exactly one true, so only that
    /// page stays active.
    /// </summary>
    void StaffTabButton(bool isAll, bool isDoctor, bool isSurgeon, bool isNurse, bool isMisc)
    {
        allStaffPage.SetActive(isAll);
        doctorPage.SetActive(isDoctor);
        surgeonPage.SetActive(isSurgeon);
        nursePage.SetActive(isNurse);
        miscPage.SetActive(isMisc);
    }

    /// <summary>
    /// Runs on every tab change, so popups opened for a staff member on the previous page are
    /// dismissed.
    /// </summary>
    void CloseAllPopup()
    {
        staffStatusCanvas.SetActive(false);
        confirmationPopupCanvas.SetActive(false);
        staffPassiveCanvas.SetActive(false);
    }

    /// <summary>
    /// Selected tabs move to local y 14 and unselected ones sit at y -1, a 15-unit rise. The size
    /// is the same in both states, so only the position differs; each tab's width (24, 23, 24, 22)
    /// must match between its Play and Reset pair.
    /// </summary>
    void PlayDoctorTabAnimation()
    {
        doctorTab.sizeDelta = new Vector2(24, 30);
        doctorTab.localPosition = new Vector2(0, 14);
    }

    void ResetDoctorTabAnimation()
    {
        doctorTab.sizeDelta = new Vector2(24, 30);
        doctorTab.localPosition = new Vector2(0, -1);
    }

    void PlaySurgeonTabAnimation()
    {
        surgeonTab.sizeDelta = new Vector2(23, 30);
        surgeonTab.localPosition = new Vector2(0, 14);
    }

    void ResetSurgeonTabAnimation()
    {
        surgeonTab.sizeDelta = new Vector2(23, 30);
        surgeonTab.localPosition = new Vector2(0, -1);
    }

    void PlayNurseAnimation()
    {
        nurseTab.sizeDelta = new Vector2(24, 30);
        nurseTab.localPosition = new Vector2(0, 14);
    }

    void ResetNurseTabAnimation()
    {
        nurseTab.sizeDelta = new Vector2(24, 30);
        nurseTab.localPosition = new Vector2(0, -1);
    }

    void PlayMiscAnimation()
    {
        miscTab.sizeDelta = new Vector2(22, 30);
        miscTab.localPosition = new Vector2(0, 14);
    }

    void ResetMiscAnimation()
    {
        miscTab.sizeDelta = new Vector2(22, 30);
        miscTab.localPosition = new Vector2(0, -1);
    }
}
