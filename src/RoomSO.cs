/*
 * Editor-made asset that describes a room type: its display text, build cost, rarity, sprites,
 * furniture, the staff jobs it needs, and per-level stats and goods. Instances are made from the
 * Unity asset menu entry "Room".
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Room", menuName = "Room")]
public class RoomSO : ScriptableObject
{

    public string roomName;
    [TextArea(15, 20)]
    public string description;
    public int costToBuild;
    public RoomRarity roomRarity;
    public RoomType roomType;

    [Header("Graphics")]
    public Sprite sprite;
    public Sprite roomPotrait;
    public Sprite blueprintPotrait;
    public Sprite blueprintCountPotrait;
    public Sprite lightSprite;

    [Header("Furnitures")]
    public FurnitureSO[] furnitures;

    [Header("Staff")]
    public JobTitle[] staffRequired;

    [Header("RoomStats")]
    public RoomStats[] roomStats = new RoomStats[5];


    [Header("Consumer Goods")]
    public ConsumerRoomGoods[] consumerRoomGoods = new ConsumerRoomGoods[5];

}
