/*
 * Enums for X-ray body region, room rarity tier and patient star count from zero to three.
 */
using UnityEngine;

internal enum XRayType
{
    None,
    Skull,
    Chest,
    Abdomen
}

public enum RoomRarity
{
    None,
    Bronze,
    Silver,
    Gold
}

public enum PatientStarCount
{
    ZeroStar,
    OneStar,
    TwoStar,
    ThreeStar
}
