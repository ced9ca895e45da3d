/*
 * Serializable staff record types for the JSON saves. Staff holds identity, level and experience,
 * stamina, assignment and two stat blocks. Its staffID is what floors store in their staff and
 * maintenance slots, and its floorNumber is what per-floor fame sums match on. StaffCollection
 * records whether a named staff member is unlocked; entries are listed in StaffCollectionData and
 * wrapped for JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// <para>Staff classes and methods to handle data modification buy Staff</para>
/// 
/// <para>JSON Wrapper</para>
/// <seealso cref="StaffJsonWrapper">StaffJsonWrapper</seealso>
/// 
/// <para>Staff class for holding instance of Staff</para>
/// <seealso cref="Staff">Staff</seealso>
/// 
/// <para>StaffStats class to hold stats of Staff</para>
/// <seealso cref="StaffStats">StaffStats</seealso>
/// </summary>





// Serializable class for Staff Instance
[Serializable]
public class Staff
{
    /// <summary>
    /// Matched against floor staff slots, where 0 means empty.
    /// </summary>
    public int staffID;
    public string staffName;

    public int staffLevel;
    public int currentExperience;
    public int experienceRequired;
    public int statsPointAvailable;

    public int stamina;
    public int caseAmount;

    public string roomName;
    public HospitalType hospitalType;
    public SoCacheloader jobType;        // SO-Cache Loader to match it to the instantiated object
    public JobTitle jobTitle;
    public StaffStats staffStats;
    public StaffStats staffMainStats;
    public List<StaffPassive> staffPassives;
    public List<int> floorMaintained;

    /// <summary>
    /// Because floor fame sums match on this field, unassigned staff add nothing to any floor.
    /// </summary>
    public int floorNumber = 999;   // 999 means not assigned to a floor

    /// <summary>
    /// Every list and stat field is given a fresh value and the job fields start at None, so no
    /// list is null.
    /// </summary>
    public Staff()
    {
        jobType = SoCacheloader.None;
        jobTitle = JobTitle.None;
        staffStats = new StaffStats();
        staffMainStats = new StaffStats();
        staffPassives = new List<StaffPassive>();
        floorMaintained = new List<int>();
    }
    /// <summary>
    /// A new hire starts at level 1 with 0 of 100 experience and fresh stats.
    /// </summary>
    public Staff(string newName, SoCacheloader newJobType, JobTitle newJobTitle)
    {
        staffName = newName;
        jobType = newJobType;
        jobTitle = newJobTitle;
        staffStats = new StaffStats();
        staffMainStats = new StaffStats();
        staffLevel = 1;
        currentExperience = 0;
        experienceRequired = 100;
        staffPassives = new List<StaffPassive>();
        floorMaintained = new List<int>();
    }

    /// <summary>
    /// Same starting level and experience, but takes the caller's stats as staffStats while
    /// staffMainStats starts fresh.
    /// </summary>
    public Staff(string newName, SoCacheloader newJobType, JobTitle newJobTitle, StaffStats newStaffStats)
    {
        staffName = newName;
        jobType = newJobType;
        jobTitle = newJobTitle;
        staffStats = newStaffStats;
        staffMainStats = new StaffStats();
        staffLevel = 1;
        currentExperience = 0;
        experienceRequired = 100;
        staffPassives = new List<StaffPassive>();
        floorMaintained = new List<int>();
    }
}


[Serializable]
public class StaffData
{
    public List<Staff> staff = new List<Staff>();
}


// Save Collection Scripts


[Serializable]
public class StaffCollectionJsonWrapper
{

    public StaffCollectionData staffCollectionData;

}


// Serializable class for Staff Collection Instance
[Serializable]
public class StaffCollection
{
    public string staffName;
    public bool isUnlocked;

    public StaffCollection()
    {

    }

    /// <summary>
    /// New collection entries start locked.
    /// </summary>
    public StaffCollection(string newName)
    {
        staffName = newName;
        isUnlocked = false;
    }
}


[Serializable]
public class StaffCollectionData
{
    public List<StaffCollection> staffCollections;
}
