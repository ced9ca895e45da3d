/*
 * Shared gameplay enums for hospital areas, staff, jobs, rooms, furniture slots, UI menu states,
 * perks, milestones and currencies, most of them starting with None as their zero default.
 */
using UnityEngine;

/// <summary>
/// Tapping a ward floor stores PatientsWard here as the selected hospital type.
/// </summary>
public enum HospitalType
{
    None,
    MiniHospital,
    PatientsWard
}

public enum GameDay
{
    None,
    Day,
    Night
}

public enum StaffStatsType
{
    None,
    Knowledge,
    Fame,
    MaxStamina
}

public enum HoomanType
{
    Staff,
    Patient
}

public enum TaskState
{
    None,
    Doctor,
    Surgeon,
    Nurse
}

public enum StaffSortType
{
    All,
    Star1,
    Star2,
    Star3,
    Knowledge,
    Fame,
    HighestStamina,
    LowestStamina,
    Doctor,
    Nurse,
    Surgeon,
    Assistant,
    Janitor,
    Idle
}

public enum StaffPanelType
{
    All,
    Doctor,
    Nurse,
    Surgeon,
    Misc
}

/// <summary>
/// Ward rooms copy these values from a room asset into their staffRequired list.
/// </summary>
public enum JobTitle
{
    None,
    Any,
    Doctors,
    Surgeons,
    Nurses,
    Assistants,
    Securities,
    Chefs,
    Janitors
}

public enum RoomType
{
    None,
    UtilityRoom,
    MedicalFacility,
    ConsumerRoom,
    WardRoom
}

public enum SpecialRoomType
{
    None,
    MaintenanceRoom
}

public enum SoCacheloader
{
    None,
    Doctor,
    Surgeon,
    Nurse,
    Misc
}

/// <summary>
/// Ward upgrade code casts these values to int to index a room's furniture lists, so First is 0
/// through Fourth at 3, and None stays last at 4 so that this order holds.
/// </summary>
public enum FurniturePosition
{
    First,
    Second,
    Third,
    Fourth,
    None
}

public enum PatientGender
{
    None,
    Male,
    Female
}

public enum WardUIState
{
    None,
    MiniHospital,
    Wards,
    BirdsEye
}

public enum BottomMenuState
{
    None,
    Stats,
    Staff,
    Quest,
    Lift,
    Library,
    Shop
}

public enum MailMenuState
{
    None,
    Mail
}

public enum SkinType
{
    Escalator,
    Roof,
    Lift
}

public enum PerkID
{
    None,
    P01,
    P02,
    P03,
    P04,
    P05,
    P06,
    P07,
    P08,
    P09,
    P010,
    P011,
    P012,
    P013,
    P014,
    P015,
    P016,
    P017,
    P018,
    P019,
    P020
}

public enum MilestoneType
{
    None,
    Player,
    Room,
    Staff,
    Patient
}

public enum CurrencyType
{
    None,
    Money, //1
    Gem, //2
    BlueprintTicket, //3
    StaffTicket, //4
    Blueprint, //5
    VIPCard //6
}
