/*
 * Editor-created asset holding a letter's name and multiline description text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Letter", menuName = "Letter")]
public class LetterSO : ScriptableObject
{
    public string letterName;

    [TextArea(15, 20)]
    public string description;
}
