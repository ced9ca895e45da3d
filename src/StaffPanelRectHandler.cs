/*
 * Resets the staff grid's position and turns vertical scrolling on only from 17 staff upward,
 * matching StaffPanelHandler's 16-entry layout boundary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StaffPanelRectHandler : MonoBehaviour
{
    [SerializeField] private ScrollRect staffPanelScrollRect;
    [SerializeField] private GameObject staffSlotPanel;

	public void UpdateStaffPanelRect(int totalStaff)
    {

        staffSlotPanel.GetComponent<RectTransform>().localPosition = new Vector2(0f, 0f);

        if (totalStaff < 17)
        {
            staffPanelScrollRect.vertical = false;
        }

        else
        {
            staffPanelScrollRect.vertical = true;
        }

        // StartCoroutine fails on an inactive object, so it is started only while the
        // StaffPanelHandler on this GameObject is active and enabled.
        if (GetComponent<StaffPanelHandler>().isActiveAndEnabled)
        {
            StartCoroutine(RefreshScrollRectInertia());
        }
	}

    IEnumerator RefreshScrollRectInertia()
    {
        yield return new WaitForEndOfFrame();
    }
}
