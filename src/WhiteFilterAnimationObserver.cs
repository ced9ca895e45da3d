/*
 * Maps message strings to actions: "White Filter Done" starts the loading scene through
 * SceneLoader, "Blue Filter Fade To Game" deactivates this object, and any other message is
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhiteFilterAnimationObserver : MonoBehaviour
{   
    [SerializeField] private SceneLoader sceneLoader;

    public void AlertObservers(string message)
	{
        if(message.Equals("White Filter Done"))
        {
            sceneLoader.LoadLoadingScene();
        }

        else if(message.Equals("Blue Filter Fade To Game"))
        {
            gameObject.SetActive(false);
        }
    }
}
