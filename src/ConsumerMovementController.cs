using UnityEngine;

public class ConsumerMovementController : HoomanMovementController
{
    public string roomName;
    public int floorNumber;

    // Seconds the consumer shops before walking out (ConsumerDataHolder buys goods 10, 16, 23, 31 and 40 s in)
    public int toExitHospitalCounter;
    float exitCounter;
    bool isLeaving = false;

    // Consumers come in and leave by the floor's door (x -1, see MasterConsumerSpawnerHandler)
    // and shop from -0.64 to 2.36 around it
    const float doorX = -1f;

    void Start()
    {
        PatientSO consumerSO = GetComponent<ConsumerDataHolder>().consumerSO;
        LoadSprites(consumerSO.sprite, consumerSO.walkingSprite);

        minX = doorX - 0.64f;
        maxX = doorX + 2.36f;
        moveOrNot = true;
        exitCounter = toExitHospitalCounter;
        moveCounter = moveCounterCache;

        // Walk in from the door
        TurnRight();
    }

    void Update()
    {
        if (!isLeaving)
        {
            exitCounter -= Time.deltaTime;
            if (exitCounter <= 0)
            {
                isLeaving = true;
                moveOrNot = true;
            }

            UpdateWanderMovement();
        }
        else
        {
            UpdateLeavingMovement();
        }

        ProcessWalkingAnimation(moveOrNot);
    }

    // Back to the door, then gone
    void UpdateLeavingMovement()
    {
        float step = movementSpeed * Time.deltaTime;
        float x = transform.position.x;

        if (x - step > doorX)
        {
            TurnLeft();
            transform.position = new Vector2(x - step, transform.position.y);
        }
        else if (x + step < doorX)
        {
            TurnRight();
            transform.position = new Vector2(x + step, transform.position.y);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
