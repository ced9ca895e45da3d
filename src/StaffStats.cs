/*
 * Serializable knowledge, fame and max stamina values, used both as base staff stats and as
 * passive bonuses.
 */
using UnityEngine;

[System.Serializable]
public class StaffStats
{
    public int knowledge;
    public int fame;
    public int maxStamina;

    public StaffStats()
    {

    }

    public StaffStats(int newKnowledge, int newFame, int newStamina)
    {
        knowledge = newKnowledge;
        fame = newFame;
        maxStamina = newStamina;
    }
}
