/*
 * Holds a consumer's data and runs its stay in a consumer room. The spawner calls
 * LoadScriptableObjectIntoConsumer right after instantiating, which sets the floor before Start
 * reads it to gather that room's goods sprites and begin a timed buying routine. Each purchase
 * attempt rolls against the saved selling chance for the floor, shows the goods with a price pop
 * and pays the player. SpawnBonusIcon shows a money label plus staff and VIP bonus icons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ConsumerDataHolder : MonoBehaviour
{
    public PatientSO consumerSO; // Assign the desired scriptable object in the inspector
    public string consumerName;
    public int floorNumber;
    public string roomName;
    public bool isBothStaffWorking;
    public bool isVIP;
    public GameObject moneyGO;
    [SerializeField] GameObject staff2Bonus, vipBonus, vipCard;

    GameObject gameData;
    [SerializeField] CurrencyManager currencyManager;
    [SerializeField] SaveLoadData saveLoadData;
    [SerializeField] ConsumerGoodsSaveLoadData consumerGoodsSaveLoadData;
    [SerializeField] FloorDataHandler floorDataHandler;
    [SerializeField] List<Sprite> goodsSprites;


    // Start is called before the first frame update
    void Start()
    {
        gameData = GameObject.FindGameObjectWithTag("Game Data");
        currencyManager = FindObjectOfType<CurrencyManager>();
        floorDataHandler = FindObjectOfType<FloorDataHandler>();
        consumerGoodsSaveLoadData = gameData.GetComponent<ConsumerGoodsSaveLoadData>();
        saveLoadData = gameData.GetComponent<SaveLoadData>();
        InitGoodsSprites();
        StartCoroutine(StartBuyingGoods());
    }

    void InitGoodsSprites()
    {
        goodsSprites = new List<Sprite>();
        if (floorDataHandler != null)
        {
            // Rooms are indexed by floor number, so goodsSprites[i] lines up with the goods index
            // i used by BuyGoods; with no FloorDataHandler the list stays empty.
            ConsumerRoomGoods[] consumerRoomGoods = floorDataHandler.rooms[floorNumber].GetComponent<RoomDataHandler>().room.consumerRoomGoods;
            for (int i = 0; i < consumerRoomGoods.Length; i++)
            {
                goodsSprites.Add(consumerRoomGoods[i].goodsSprite);
            }
        }
    }

    public void LoadScriptableObjectIntoConsumer(GameObject newConsumer, Consumer consumerData)
    {
        // Loads by consumer name, so each Consumer's name must match a PatientSO asset in the
        // patient Resources folder.
        consumerSO = Resources.Load<PatientSO>(ConstVariable._scriptableObjectPathForPatient + "/" + consumerData.consumerName);
        newConsumer.AddComponent<ConsumerMovementController>();
        newConsumer.GetComponent<ConsumerMovementController>().movementSpeed = Random.Range(0.25f, 0.35f);

        // Assign to consumer game object
        consumerName = consumerData.consumerName;
        floorNumber = consumerData.floorNumber;
        roomName = consumerData.roomName;
        // The movement controller added above gets the same room and floor.
        newConsumer.GetComponent<ConsumerMovementController>().roomName = roomName;
        newConsumer.GetComponent<ConsumerMovementController>().floorNumber = floorNumber;
    }

    public void SpawnBonusIcon(int moneyReceive)
    {
        // The money label always appears; the branches below add a two-staff bonus icon, a VIP
        // bonus with a card, both, or nothing.
        InstantiateMoneyGO(moneyReceive);

        // Two staffs working and it is not a VIP
        if (isBothStaffWorking == true && isVIP == false)
        {
            Spawn2StaffBonus();
        }

        // Two staffs working and it is a VIP
        else if (isBothStaffWorking == true && isVIP == true)
        {
            Spawn2StaffBonus();
            SpawnVipBonus();

        }

        // One staff working and it is a VIP
        else if (isBothStaffWorking == false && isVIP == true)
        {
            SpawnVipBonus();

        }

        // One staff working and it is not a VIP
        else if (isBothStaffWorking == false && isVIP == false)
        {

        }

    }


    void Spawn2StaffBonus()
    {
        GameObject newBonus = Instantiate(staff2Bonus);
        newBonus.transform.parent = gameObject.transform;


    }

    void SpawnVipBonus()
    {
        GameObject newBonus = Instantiate(vipBonus);
        newBonus.transform.parent = gameObject.transform;

        GameObject newCard = Instantiate(vipCard);
        newCard.transform.parent = gameObject.transform;

        // Each VIP bonus shown also credits one VIP card to the player.
        currencyManager.AddVIPCard(1);
    }

    void InstantiateMoneyGO(int moneyReceive)
    {
        GameObject newMoneyGO = Instantiate(gameObject.GetComponent<ConsumerDataHolder>().moneyGO);
        newMoneyGO.transform.parent = gameObject.transform;
        newMoneyGO.transform.position = gameObject.transform.position;
        // The price label sits on the grandchild of the money object, so 25 shows as $25.
        newMoneyGO.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "$" + moneyReceive;
    }

    IEnumerator StartBuyingGoods()
    {
        // Waits are cumulative, so goods 0 to 4 are tried at 10, 16, 23, 31 and 40 seconds after
        // Start, each one once.
        yield return new WaitForSeconds(10);
        BuyGoods(0);
        yield return new WaitForSeconds(6);
        BuyGoods(1);
        yield return new WaitForSeconds(7);
        BuyGoods(2);
        yield return new WaitForSeconds(8);
        BuyGoods(3);
        yield return new WaitForSeconds(9);
        BuyGoods(4);
    }

    void BuyGoods(int goodsIndex)
    {
        var goodsData = consumerGoodsSaveLoadData.consumerGoodsData.consumerGoods;
        int levelIndex = saveLoadData.playerData.floors[floorNumber].room.rank;
        // One roll from 0 to 99 is shared by every matching goods entry.
        int buyPercentage = Random.Range(0, 100);
        
        // The room's rank gates which goods can sell: rank 3 allows indices 0, 1 and 2 and skips 3
        // and 4.
        if (levelIndex > goodsIndex)
        {
            for (int i = 0; i < goodsData.Count; i++)
            {
                if (goodsData[i].floorNumber == floorNumber)
                {
                    // A selling percentage of 0.3 with a perk multiplier of 1 gives 30, so rolls 0
                    // to 30, 31 of 100, buy; a multiplier above 1 raises the chance.
                    double percentage = goodsData[i].sellingPercentage[goodsIndex] * 100 * floorDataHandler.perksControlHandler.GetConsumerII();
                    if (percentage >= buyPercentage)
                    {
                        // The first child shows the bought goods sprite, its nested label shows
                        // the price, and the Pop Goods trigger plays before the money is added.
                        transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite = goodsSprites[goodsIndex];
                        transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "$" + goodsData[i].price[goodsIndex].ToString();
                        transform.GetChild(0).transform.GetComponent<Animator>().SetTrigger("Pop Goods");
                        currencyManager.AddMoney(goodsData[i].price[goodsIndex]);
                    }
                    else
                    { }
                }
            }
        }
    }
}
