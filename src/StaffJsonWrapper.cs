/*
 * Root object JsonUtility writes and reads for the staff save file.
 */
using UnityEngine;

[System.Serializable]
public class StaffJsonWrapper
{
    public StaffData staffData;
}
