/*
 * Serializable goods item: name, sprite and an income range.
 */
using UnityEngine;

[System.Serializable]
public class ConsumerRoomGoods
{
    public string goodsName;
    public Sprite goodsSprite;
    public int minIncome;
    public int maxIncome;
}
