using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventData
{
    public int eventCurrency;
    public bool enableEventNotification;
    public List<EventItem> eventItems = new List<EventItem>();
}

[Serializable]
public class EventItem
{
    public int eventItemID;
    public string itemName;
    public int itemQuantity;
    public int itemCost;
    public int gem;
    public int money;
    public int staffTicket;
    public int blueprintTicket;
    public string blueprintName;
    public int blueprintAmount;
    public int vipCard;

       public EventItem(int newItemID, string newItemName, int newItemQuantity, int newItemCost, int newGem, int newMoney, int newStaffTicket, int newBlueprintTicket, string newBlueprintName, int newBlueprintAmount, int newVipCard)
    {
        eventItemID = newItemID;
        itemName = newItemName;
        itemQuantity = newItemQuantity;
        itemCost = newItemCost;
        money = newMoney;
        gem = newGem;
        staffTicket = newStaffTicket;
        blueprintTicket = newBlueprintTicket;
        blueprintName = newBlueprintName;
        blueprintAmount = newBlueprintAmount;
        vipCard = newVipCard;
    }
}

[Serializable]
public class EventJsonWrapper
{
    public EventData eventData;
}
