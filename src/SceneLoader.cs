/*
 * Drives scene changes from the title screen. In build index 1, LoadGameScene shows the white
 * filter, and the "White Filter Done" message relayed by WhiteFilterAnimationObserver then calls
 * LoadLoadingScene to open index 2. In index 2, Update starts one async load of index 3 and shows
 * its progress. Outside index 1, a player with a saved name goes straight to index 3.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private int sceneToLoad;
    [SerializeField] private TextMeshProUGUI progressText;
    [SerializeField] private GameObject whiteFilterForTitleScene;

    /// <summary>
    /// Guards Update so the coroutine starts only once; without it a new async load would begin
    /// every frame in scene 2.
    /// </summary>
    private bool isClicked = false;

    void Update()
    {
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            if(isClicked == false)
            {
                StartCoroutine(LoadAsynchronously(3));
                isClicked = true;
            }
        }
    }

    public void LoadGameScene()
    {
        if(SceneManager.GetActiveScene().buildIndex == 1)
        {
            whiteFilterForTitleScene.SetActive(true);
            isClicked = false;
        }
            
        else if(saveLoadData.playerData.playerName != string.Empty)
        {
            SceneManager.LoadScene(3);
            isClicked = true;
        }
    }

    public void LoadLoadingScene()
    {
        SceneManager.LoadSceneAsync(2);
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!operation.isDone)
        {
            // Async loading stops at 0.9 until the scene activates, so dividing by 0.9 maps
            // progress onto 0–1; for example, 0.45 becomes 0.5.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);

            // The text is coarse: "50%" is shown for any partial progress and "100%" only at
            // exactly 1.
            if(progress > 0 && progress < 1)
            {
                progressText.text = 50 + "%";
            }

            else if(progress == 1)
            {
                progressText.text = 100 + "%";
            }
            
            yield return null;
        }
    }
}
