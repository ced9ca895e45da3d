/*
 * Keeps per-floor sale prices for consumer rooms and runs the sales panel where the player changes
 * them. InitConsumerGoodsData makes sure each consumer-room floor has a saved price record, and
 * new records start every item at the midpoint of its income range. Opening the panel copies the
 * selected floor's saved prices into goodsPriceCache. The plus and minus buttons change only that
 * cache, within each item's income range. ConfirmSalesPriceButton writes the cache back to the
 * saved record, works out a selling percentage for each price, and saves to storage.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SalesControlHandler : MonoBehaviour
{
    /// <summary>
    /// Tells UpdateConsumerGoodsData whether to raise or lower a price.
    /// </summary>
    private enum PlusOrMinus
    {
        PLUS, MINUS
    }

    [SerializeField] SaveLoadData saveLoadData;
    [SerializeField] MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] ConsumerGoodsSaveLoadData consumerGoodsSaveLoadData;
    [SerializeField] RoomStatusControlHandler roomStatusControlHandler;
    [SerializeField] FloorDataHandler floorDataHandler;
    [SerializeField] GameObject salesButton;
    [SerializeField] GameObject salesCanvas;
    [SerializeField] ScrollRect salesPanelScrollRect;
    [SerializeField] GameObject priceSlotPanel;
    [SerializeField] SOCacheLoader soCacheloader;
    [SerializeField] GameObject consumerRoomSalesTutorialCanvas;
    [SerializeField] GameObject consumerRoomSalesTooltip;
    [SerializeField] SoundManager soundManager;

    /// <summary>
    /// Working copy of the selected floor's prices, with one entry per price slot. The plus and
    /// minus buttons edit it, and it reaches saved data only through SaveConsumerGoodsData.
    /// </summary>
    private List<int> goodsPriceCache = new List<int>();

    /// <summary>
    /// Does two passes. The first collects the indexes of floors whose room is a ConsumerRoom. The
    /// second creates a record for each of those floors that has no ConsumerGoods entry with a
    /// matching floorNumber. Floors that already have a record are left alone, so running this more
    /// than once adds no duplicates.
    /// </summary>
    public void InitConsumerGoodsData()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        List<ConsumerGoods> consumerGoods = consumerGoodsSaveLoadData.consumerGoodsData.consumerGoods;
        List<int> consumerRoomIndexList = new List<int>();
        for (int i = 0; i < floors.Count; i++)
        {
            if (floors[i].room.roomType == RoomType.ConsumerRoom)
            {
                consumerRoomIndexList.Add(i);
            }
        }
        for (int i = 0; i < consumerRoomIndexList.Count; i++)
        {
            bool isTheConsumerRoomCreated = false;
            for (int j = 0; j < consumerGoods.Count; j++)
            {
                if (consumerGoods[j].floorNumber == consumerRoomIndexList[i])
                {
                    isTheConsumerRoomCreated = true;
                }
            }
            if (!isTheConsumerRoomCreated)
            {
                CreateNewConsumerGoodsData(consumerRoomIndexList[i]);
            }
        }
    }

    /// <summary>
    /// Sets the sales UI for the selected floor. The sales button shows only on consumer rooms, and
    /// the scroll view goes back to the top. The tooltip stays visible until
    /// isFirstTimeConsumerRoom has been set to true, which OpenSalesCanvasButton does.
    /// </summary>
    public void InitSalesControlHandler()
    {
        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        if (room.roomType == RoomType.ConsumerRoom)
        {
            salesButton.SetActive(true);
            salesPanelScrollRect.verticalNormalizedPosition = 1f;
            if (!milestoneSaveLoadData.milestoneData.isFirstTimeConsumerRoom)
            {
                consumerRoomSalesTooltip.SetActive(true);
            }
            else
            {
                consumerRoomSalesTooltip.SetActive(false);
            }
        }
        else
        {
            consumerRoomSalesTooltip.SetActive(false);
            salesButton.SetActive(false);
        }
    }

    /// <summary>
    /// The two milestone blocks run separately. On the first open, the tutorial is shown once and
    /// the consumer-room tooltip is dismissed for good, with each flag saved as soon as it changes.
    /// UpdatePriceCanvas reloads the cache from saved data, so edits from an earlier open that were
    /// closed without confirming are thrown away. The room status UI stays disabled until Close or
    /// Confirm turns it back on.
    /// </summary>
    public void OpenSalesCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        salesCanvas.SetActive(true);

        MilestoneData milestoneData = milestoneSaveLoadData.milestoneData;
        if (!milestoneData.isFirstTimeSalesCanvas)
        {
            consumerRoomSalesTutorialCanvas.SetActive(true);
            milestoneData.isFirstTimeSalesCanvas = true;
            milestoneSaveLoadData.SaveMilestoneData();
        }
        if (!milestoneData.isFirstTimeConsumerRoom)
        {
            milestoneData.isFirstTimeConsumerRoom = true;
            milestoneSaveLoadData.SaveMilestoneData();
            consumerRoomSalesTooltip.SetActive(false);
        }

        UpdatePriceCanvas();
        roomStatusControlHandler.DisableRoomStatusUI();
    }

    public void CloseConsumerRoomSalesTutorialCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        consumerRoomSalesTutorialCanvas.SetActive(false);
    }

    /// <summary>
    /// Closes the panel without saving. Cache edits are dropped the next time OpenSalesCanvasButton
    /// rebuilds the cache.
    /// </summary>
    public void CloseSalesCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        salesCanvas.SetActive(false);
        roomStatusControlHandler.EnableRoomStatusUI();
    }


    public void DisableConsumerRoomSalesTooltip()
    {
        consumerRoomSalesTooltip.SetActive(false);
    }

    /// <summary>
    /// Fills the five price slots in two passes. Slot children are used by index: 0 is the name
    /// text, 1 the image, 2 the price holder (its child 0 is the price text), and 3 the other
    /// overlay. The first pass sets every slot's name and sprite, hides the price and shows child
    /// 3. The second pass shows prices for the first roomRank slots only. For example, rank 2 shows
    /// prices in slots 0 and 1. This needs roomRank to be at most 5 and no greater than the number
    /// of cached prices.
    /// </summary>
    private void UpdatePriceCanvas()
    {
        SetGoodsPriceToCache();
        int roomRank = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.rank;
        RoomSO goodsSO = GetCurrentFloorRoomSOCache();
        for (int i = 0; i < 5; i++)
        {
            priceSlotPanel.transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(true);
            priceSlotPanel.transform.GetChild(i).transform.GetChild(2).gameObject.SetActive(false);

            priceSlotPanel.transform.GetChild(i).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = goodsSO.consumerRoomGoods[i].goodsName;
            priceSlotPanel.transform.GetChild(i).transform.GetChild(1).GetComponent<Image>().sprite = goodsSO.consumerRoomGoods[i].goodsSprite;
        }

        for (int i = 0; i < roomRank; i++)
        {
            priceSlotPanel.transform.GetChild(i).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = goodsSO.consumerRoomGoods[i].goodsName;
            priceSlotPanel.transform.GetChild(i).transform.GetChild(1).GetComponent<Image>().sprite = goodsSO.consumerRoomGoods[i].goodsSprite;
            priceSlotPanel.transform.GetChild(i).transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "$" + goodsPriceCache[i];
            priceSlotPanel.transform.GetChild(i).transform.GetChild(2).gameObject.SetActive(true);
            priceSlotPanel.transform.GetChild(i).transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            print(goodsPriceCache.Count);
        }
    }

    /// <summary>
    /// Appends a record for the floor and fills one entry per item in the room's RoomSO. The
    /// default price is the integer midpoint of the item's income range, because the sum is divided
    /// as an int before RoundToInt. For example, min 3 and max 6 give 9 / 2 = 4. Selling percentage
    /// starts at 0.5, which is what GetGoodsSellingPercentage returns at that midpoint. The record
    /// is saved right away.
    /// </summary>
    public void CreateNewConsumerGoodsData(int newFloorNumber)
    {
        List<ConsumerGoods> consumerGoods = consumerGoodsSaveLoadData.consumerGoodsData.consumerGoods;
        consumerGoods.Add(new ConsumerGoods());
        ConsumerGoods newConsumerGoods = consumerGoods[consumerGoods.Count - 1];
        newConsumerGoods.floorNumber = newFloorNumber;
        newConsumerGoods.roomName = saveLoadData.playerData.floors[newFloorNumber].room.roomName;

        ConsumerRoomGoods[] goods = floorDataHandler.rooms[newFloorNumber].GetComponent<RoomDataHandler>().room.consumerRoomGoods;
        for (int i = 0; i < goods.Length; i++)
        {
            int defaultPrice = Mathf.RoundToInt((goods[i].minIncome + goods[i].maxIncome) / 2);
            newConsumerGoods.price[i] = defaultPrice;
            newConsumerGoods.sellingPercentage[i] = 0.5;
        }

        consumerGoodsSaveLoadData.SaveConsumerGoodsData();
    }

    /// <summary>
    /// Builds a new list holding the prices of the first record whose floorNumber matches the
    /// selected floor. If no record matches, the cache stays empty.
    /// </summary>
    private void SetGoodsPriceToCache()
    {
        goodsPriceCache = new List<int>();
        List<ConsumerGoods> consumerGoods = consumerGoodsSaveLoadData.consumerGoodsData.consumerGoods;
        for (int i = 0; i < consumerGoods.Count; i++)
        {
            if (consumerGoods[i].floorNumber == FloorDataHandler.currentFloorSelected)
            {
                for (int j = 0; j < consumerGoods[i].price.Length; j++)
                {
                    goodsPriceCache.Add(consumerGoods[i].price[j]);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Returns the RoomSO of the selected floor's room object. floorDataHandler.rooms uses the same
    /// floor index as playerData.floors.
    /// </summary>
    private RoomSO GetCurrentFloorRoomSOCache()
    {
        return floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().room;
    }

    /// <summary>
    /// Each button method below passes a fixed slot index from 0 to 4 and a direction to
    /// UpdateConsumerGoodsData.
    /// </summary>
    public void ZeroPlus()
    {
        UpdateConsumerGoodsData(0, PlusOrMinus.PLUS);
    }

    public void ZeroMinus()
    {
        UpdateConsumerGoodsData(0, PlusOrMinus.MINUS);
    }

    public void OnePlus()
    {
        UpdateConsumerGoodsData(1, PlusOrMinus.PLUS);
    }

    public void OneMinus()
    {
        UpdateConsumerGoodsData(1, PlusOrMinus.MINUS);
    }

    public void TwoPlus()
    {
        UpdateConsumerGoodsData(2, PlusOrMinus.PLUS);
    }

    public void TwoMinus()
    {
        UpdateConsumerGoodsData(2, PlusOrMinus.MINUS);
    }

    public void ThreePlus()
    {
        UpdateConsumerGoodsData(3, PlusOrMinus.PLUS);
    }

    public void ThreeMinus()
    {
        UpdateConsumerGoodsData(3, PlusOrMinus.MINUS);
    }

    public void FourPlus()
    {
        UpdateConsumerGoodsData(4, PlusOrMinus.PLUS);
    }

    public void FourMinus()
    {
        UpdateConsumerGoodsData(4, PlusOrMinus.MINUS);
    }

    /// <summary>
    /// Moves one cached price by 1 and clamps it to the item's minIncome..maxIncome range, so
    /// pressing plus at the maximum leaves the price unchanged. Only the slot's price label is
    /// refreshed, and nothing is saved. The cache must already have this index, which opening the
    /// panel provides.
    /// </summary>
    private void UpdateConsumerGoodsData(int goodsIndex, PlusOrMinus newPlusOrMinus)
    {
        soundManager.PlayLikeOrRetweetSFX();
        if (newPlusOrMinus == PlusOrMinus.PLUS)
        {
            goodsPriceCache[goodsIndex]++;
            int maxIncome = GetCurrentFloorRoomSOCache().consumerRoomGoods[goodsIndex].maxIncome;
            if (goodsPriceCache[goodsIndex] > maxIncome)
            {
                goodsPriceCache[goodsIndex] = maxIncome;
            }
        }
        else if (newPlusOrMinus == PlusOrMinus.MINUS)
        {
            goodsPriceCache[goodsIndex]--;
            int minIncome = GetCurrentFloorRoomSOCache().consumerRoomGoods[goodsIndex].minIncome;
            if (goodsPriceCache[goodsIndex] < minIncome)
            {
                goodsPriceCache[goodsIndex] = minIncome;
            }
        }
        priceSlotPanel.transform.GetChild(goodsIndex).transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "$" + goodsPriceCache[goodsIndex].ToString();
    }

    public void ConfirmSalesPriceButton()
    {
        soundManager.PlayAccepQuestSFX();
        salesCanvas.SetActive(false);
        roomStatusControlHandler.EnableRoomStatusUI();
        SaveConsumerGoodsData();
    }

    /// <summary>
    /// Writes the cache into the selected floor's record. Each price's selling percentage is
    /// recomputed from that item's income range. The record is saved even when the cache is empty,
    /// and nothing happens if the floor has no record.
    /// </summary>
    public void SaveConsumerGoodsData()
    {
        List<ConsumerGoods> consumerGoods = consumerGoodsSaveLoadData.consumerGoodsData.consumerGoods;
        for (int i = 0; i < consumerGoods.Count; i++)
        {
            if (consumerGoods[i].floorNumber == FloorDataHandler.currentFloorSelected)
            {
                if (goodsPriceCache.Count > 0)
                {
                    for (int j = 0; j < goodsPriceCache.Count; j++)
                    {
                        consumerGoods[i].price[j] = goodsPriceCache[j];
                        int minPrice = GetCurrentFloorRoomSOCache().consumerRoomGoods[j].minIncome;
                        int maxPrice = GetCurrentFloorRoomSOCache().consumerRoomGoods[j].maxIncome;
                        consumerGoods[i].sellingPercentage[j] = GetGoodsSellingPercentage(goodsPriceCache[j], minPrice, maxPrice);
                    }
                }
                consumerGoodsSaveLoadData.SaveConsumerGoodsData();
                break;
            }
        }
    }

    /// <summary>
    /// The percentage starts at 0.5 at the integer midpoint and moves 0.05 per unit of difference:
    /// down when the price is above the midpoint, up when it is below. The result is rounded to two
    /// decimals. For example, min 10 and max 20 give a midpoint of 15. A price of 18 gives 0.5 -
    /// 0.15 = 0.35, and a price of 12 gives 0.65.
    /// </summary>
    private double GetGoodsSellingPercentage(int newPrice, int newMinPrice, int newMaxPrice)
    {
        int defaultPrice = (newMinPrice + newMaxPrice) / 2;
        if (newPrice == defaultPrice)
        {
            return 0.5;
        }
        else if (newPrice > defaultPrice)
        {
            int decreaseAmount = newPrice - defaultPrice;
            return System.Math.Round(0.5f - (0.05f * decreaseAmount), 2);
        }
        else if(newPrice < defaultPrice)
        {
            int increaseAmount = defaultPrice - newPrice;
            return System.Math.Round(0.5f + (0.05f * increaseAmount), 2);
        }
        return 0.5;
    }
}
