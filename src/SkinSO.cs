/*
 * Asset describing one skin: its name, type, preview sprite, prices in three currencies, and the
 * extra sprite sets used by escalator and lift skins.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Skin", menuName = "Skin")]
public class SkinSO : ScriptableObject
{
    public string skinName;
    public SkinType skinType;
    public Sprite skinSprite;

    public int moneyCost;
    public int gemCost;
    public int vipCardCost;

    //escalator
    public Sprite[] escalatorSprites = new Sprite[3];

    //lift
    public List<Sprite> liftSprites = new List<Sprite>();
}
