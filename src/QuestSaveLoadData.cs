/*
 * Saves QuestData as indented JSON, using the same scheme as ConsumerGoodsSaveLoadData. On enable
 * it picks a folder by platform and moves any file under the old name to a numbered name. It then
 * writes a new file or loads the existing one. SaveQuestData overwrites the whole file, and
 * loading replaces questData with the parsed object. On a read or parse error, loading logs the
 * message and keeps a .bak copy of the file.
 */
using UnityEngine;
using System.IO;
using System;

[Serializable]
public class QuestJsonWrapper
{
    /// <summary>
    /// JsonUtility serializes an object, so questData sits under this single field.
    /// </summary>
    public QuestData questData;
}

public class QuestSaveLoadData : MonoBehaviour
{
    private string path;
    private string newPath;
    private string fileName = "Quest.json";
    public QuestData questData = new QuestData();

    private void OnEnable()
    {
        if (SystemDistributionController.isMobile)
        {
            path = Application.persistentDataPath + "/" + fileName;
            newPath = Application.persistentDataPath + "/" + ".Shader" + 9;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        else if (!SystemDistributionController.isMobile)
        {
            path = Application.dataPath + "/zBinaries/" + fileName;
            // The number here is 9, where the consumer-goods store uses 50, so each store keeps
            // its own file.
            newPath = Application.dataPath + "/zBinaries/" + ".Shader" + 9;

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }
        // On first run the default questData is written; on later runs the file is loaded.
        if (!File.Exists(newPath))
        {
            CreateNewQuestSaveFile();
        }
        else
        {
            LoadQuestData();
        }
    }

    private void CreateNewQuestSaveFile()
    {
        SaveQuestData();
    }

    public void SaveQuestData()
    {
        QuestJsonWrapper wrapper = new QuestJsonWrapper { questData = questData };
        string json = JsonUtility.ToJson(wrapper, true);
        File.WriteAllText(newPath, json);
    }

    private void LoadQuestData()
    {
        try
        {
            if (File.Exists(newPath))
            {
                string json = File.ReadAllText(newPath);
                QuestJsonWrapper wrapper = JsonUtility.FromJson<QuestJsonWrapper>(json);
                // Replaces the reference, so any holder of the previous QuestData object keeps the
                // old contents.
                questData = wrapper.questData;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            File.Copy(newPath, newPath + ".bak", true);
        }
    }
}
