/*
 * Takes the name typed into the text field, stores it in the player save data, writes the save,
 * then loads the scene at build index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class InitialSetupHandler : MonoBehaviour
{
    [SerializeField]
    SaveLoadData saveLoadData;
    [SerializeField]
    TextMeshProUGUI nameText;

    void Start()
    {

    }

    void Update()
    {

    }

    public void ConfimrNameButton()
    {
        saveLoadData.playerData.playerName = nameText.text;
        saveLoadData.SaveData();
        SceneManager.LoadScene(2);
    }
}
