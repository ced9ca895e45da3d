/*
 * Exposes the inspector-assigned SOCacheLoader so other components can reach its cached scriptable
 * object data.
 */
using UnityEngine;

public class EscalatorHoomanMaster : MonoBehaviour
{
    // SriptableObject Data
    [SerializeField] SOCacheLoader soCacheLoader;   

    public SOCacheLoader GetSOCacheLoader()
    {
        return soCacheLoader;
    }

}
