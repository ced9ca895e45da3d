/*
 * Serializable save state for one player: currencies, item and booster counters, room-level
 * numbers, audio settings, and the blueprints and floors the player owns. Every value is a public
 * field, so a serializer can read and write the whole object without extra code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class PlayerData
{
    /// <summary>
    /// Defaults to true for a freshly constructed instance until code sets it otherwise.
    /// </summary>
    public bool isNewGame = true; 

    public string playerName;
    public int staffSlots;

    //BOOSTERS COUNTER
    public int patientBoosterCounter;
    public int marketingBoosterCounter;

    public int money;
    public int gem;

    // ITEMS COUNTER
    public int staffTicket;
    public int blueprintTicket;
    public int vipCard;

    public bool mailNotification = true;

    //FLOOR PRICE
    public int floorPrice;

    // MINI HOSPITAL INCOME
    public int miniHospitalIncome;


    //MINI HOSPITAL FAME 
    public int miniHospitalFame;


    // WARD BOUGHT
    public bool wardsBought;

    // AUDIO
    public float sfxVolume;
    public float bgmVolume;

    public int unixTime;

    /// <summary>
    /// Both lists start empty rather than null, so a new instance can be added to at once.
    /// </summary>
    public List<RoomBlueprint> roomBlueprint = new List<RoomBlueprint>();
    public List<Floor> floors = new List<Floor>();

}
