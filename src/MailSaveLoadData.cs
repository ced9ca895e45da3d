/*
 * Persists the mailbox (reward mails, letters and two one-time gift flags) as pretty-printed JSON.
 * On enable it picks a folder by platform, moves any file under the plain name to newPath, then
 * creates or loads from newPath. After loading it adds each starting gift once, guarded by its
 * flag. All later saves and loads go through newPath only.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class MailData
{
    /// <summary>
    /// Set when the matching starting gift has been added, so reloading a save never adds it twice.
    /// </summary>
    public bool isFirstGiftReceived;
    public bool isSecondGiftReceived;
    public List<Mail> mails = new List<Mail>();
    public List<Letter> letters = new List<Letter>();
}

[System.Serializable]
public class MailJsonWrapper
{
    /// <summary>
    /// JsonUtility serializes objects with fields rather than a bare MailData, so the data is
    /// wrapped in this holder class.
    /// </summary>
    public MailData mailData;
}

public class MailSaveLoadData : MonoBehaviour
{
    private string path;
    private string newPath;
    private string fileName = "Mail.json";

    public MailData mailData = new MailData();

    /// <summary>
    /// Mobile builds store the file under persistentDataPath; other builds store it in a zBinaries
    /// folder under dataPath.
    /// </summary>
    private void OnEnable()
    {
        if(SystemDistributionController.isMobile == true)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/" + "." + "Shader10";
            if(File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }

        else if(SystemDistributionController.isMobile == false)
        {
            path = Application.dataPath + "/" + "zBinaries/" + fileName;
            newPath = Application.dataPath + "/" + "zBinaries/" + "." + "Shader" + 10;
            if(File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }

        // Loading has to happen before the gift checks below, so that flags saved in the file are
        // honoured.
        if(!File.Exists(newPath))
        {
            CreateNewSaveFile();
        }

        else if(File.Exists(newPath))
        {
            LoadMailData();
        }

        // Each gift adds one mail and saves at once, so a fresh save gets two mails on its first
        // launch.
        if(!mailData.isFirstGiftReceived)
        {
            mailData.mails.Add(new Mail(0,500,string.Empty,0,0,0));
            mailData.isFirstGiftReceived = true;
            SaveMailData();
        }

        if(!mailData.isSecondGiftReceived)
        {
            mailData.mails.Add(new Mail(0,500,string.Empty,0,0,0));
            mailData.isSecondGiftReceived = true;
            SaveMailData();
        }
        
    }

    private void CreateNewSaveFile()
    {
        SaveMailData();
    }

    public void SaveMailData()
    {
        // Every save overwrites the whole file with the full current mailData.
        MailJsonWrapper mailJsonWrapper = new MailJsonWrapper{mailData = mailData};
        string json = JsonUtility.ToJson(mailJsonWrapper, true);

        File.WriteAllText(newPath, json);
    }

    /// <summary>
    /// If reading or parsing throws, the message is logged, mailData keeps its previous value and
    /// the unreadable file is kept as a .bak copy before a later save replaces it.
    /// </summary>
    public void LoadMailData()
    {
        try
        {
            if(File.Exists(newPath))
            {
                string json = File.ReadAllText(newPath);
                MailJsonWrapper mailDataJsonWrapper = JsonUtility.FromJson<MailJsonWrapper>(json);
                mailData = mailDataJsonWrapper.mailData;
            }
        }

        catch(System.Exception e)
        {
            Debug.Log(e.Message);
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
