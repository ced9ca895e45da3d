/*
 * Serializable mail letter record with an index, title and body text; the constructor always
 * starts it as unread.
 */
using UnityEngine;

[System.Serializable]
public class Letter
{
    public int letterIndex;
    public string mailName;
    public string mailContext;
    public bool isRead;


    public Letter(int newLetterIndex, string newMailName, string newMailcontext)
    {
        letterIndex = newLetterIndex;
        mailName = newMailName;
        mailContext = newMailcontext;
        isRead = false;
    }
}
