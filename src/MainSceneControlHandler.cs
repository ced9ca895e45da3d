using UnityEngine;

public class MainSceneControlHandler : MonoBehaviour
{
    [SerializeField] private GameObject tapToStartText;
    [SerializeField] private GameObject copyrightText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
