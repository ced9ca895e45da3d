/*
 * Serializable holder that nests a single PlayerData object under one field.
 */
using UnityEngine;


[System.Serializable]
public class PlayerJsonWrapper
{
    public PlayerData playerData;
}
