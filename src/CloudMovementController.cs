/*
 * Moves a cloud back and forth along its x axis. Start picks a random speed between moveSpeedMin
 * and moveSpeedMax and a random starting direction. Update reverses the direction whenever the
 * position passes x = 5 or x = -5, giving a steady back-and-forth drift.
 */
using UnityEngine;

public class CloudMovementController : MonoBehaviour
{
    private Vector3 movingDirection;

    [SerializeField] private float moveSpeedMin;
    [SerializeField] private float moveSpeedMax;
    [SerializeField] private float moveSpeed;

    void Start()
    {
        // Values 0–49 start the cloud moving right and 50–99 start it moving left, an even split.
        int random = Random.Range(0,100);
        // moveSpeed is serialized but always replaced here. For example, a speed of 0.5 moves the
        // cloud 0.5 units per second.
        moveSpeed = Random.Range(moveSpeedMin, moveSpeedMax);
        if(random < 50)
        {
            movingDirection = new Vector3(moveSpeed,0,0);
        }

        if(random >= 50)
        {
            movingDirection = new Vector3(-moveSpeed,0,0);
        }
    }

    void Update()
    {
        // The bounds are checked on world x, but Translate moves in local space by default.
        if(transform.position.x > 5f)
        {
            movingDirection = new Vector3(-moveSpeed,0,0);
        }

        else if(transform.position.x < -5f)
        {
            movingDirection = new Vector3(moveSpeed,0,0);
        }
        transform.Translate(movingDirection * Time.smoothDeltaTime);
    }
}
