/*
 * Holds an array of cloud sprites; its Start and Update are empty, so it does nothing at runtime.
 */
using UnityEngine;

public class CloudSpawnerHandler : MonoBehaviour
{
    [SerializeField] private Sprite[] clouds;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
