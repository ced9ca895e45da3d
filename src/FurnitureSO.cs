/*
 * Asset holding a furniture sprite, its spawn point and a FurniturePosition.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Furniture", menuName = "Furniture")]
public class FurnitureSO : ScriptableObject
{
    public Vector2 spawnPoint;
    public Sprite furnitureSprite;
    public FurniturePosition furniturePosition;
}
