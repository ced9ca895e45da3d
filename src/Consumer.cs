/*
 * Serializable record of one consumer: name, floor and room visited, and VIP flag.
 */
using UnityEngine;

[System.Serializable]
public class Consumer
{
    public string consumerName;
    public int floorNumber;
    public string roomName;
    public bool isVIP;

    public Consumer(string newConsumerName)
    {
        consumerName = newConsumerName;
    }
}
