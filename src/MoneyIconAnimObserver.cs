/*
 * Destroys its own GameObject when the money icon animation sends its finishing message.
 */
using UnityEngine;

public class MoneyIconAnimObserver : MonoBehaviour
{
    public void MoneyIconAlertObserver(string message)
    {
        if (message.Equals("Money Icon Finish Spawning"))
        {
            Destroy(this.gameObject);
        }
    }
}
