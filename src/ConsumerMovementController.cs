using UnityEngine;

public class ConsumerMovementController : MonoBehaviour
{
    public float movementSpeed;
    public string roomName;
    public int floorNumber;

    // Seconds the consumer shops before walking out (ConsumerDataHolder buys goods 10, 16, 23, 31 and 40 s in)
    public int toExitHospitalCounter;
    float exitCounter;
    bool isLeaving = false;

    [SerializeField] float animationSpeed = 0.1f;
    float animCounter;
    int frame;

    SpriteRenderer spr;
    Sprite standingSprite;
    Sprite[] walkingSprites;

    Vector3 MovingDirection;
    bool moveOrNot = true;
    float moveCounter;
    float moveCounterCache = 2;

    // Consumers come in and leave by the floor's door (x -1, see MasterConsumerSpawnerHandler)
    // and shop from -0.64 to 2.36 around it
    const float doorX = -1f;
    float minX = doorX - 0.64f;
    float maxX = doorX + 2.36f;

    void Start()
    {
        PatientSO consumerSO = GetComponent<ConsumerDataHolder>().consumerSO;
        spr = GetComponent<SpriteRenderer>();
        spr.sprite = consumerSO.sprite;
        standingSprite = consumerSO.sprite;
        walkingSprites = consumerSO.walkingSprite;

        exitCounter = toExitHospitalCounter;
        animCounter = animationSpeed;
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

            UpdateShoppingMovement();
        }
        else
        {
            UpdateLeavingMovement();
        }

        ProcessWalkingAnimation();
    }

    void UpdateShoppingMovement()
    {
        moveCounter -= Time.deltaTime;

        if (moveCounter <= 0)
        {
            CalculateMoveOrNot();
            moveCounter = moveCounterCache;
        }

        if (moveOrNot)
        {
            if (transform.position.x > maxX)
            {
                TurnLeft();
            }
            else if (transform.position.x < minX)
            {
                TurnRight();
            }

            transform.Translate(MovingDirection * Time.deltaTime);
        }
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

    void CalculateMoveOrNot()
    {
        int rand = Random.Range(0, 100);
        if (rand < 50)
        {
            moveOrNot = true;

            int randomTurn = Random.Range(0, 100);
            if (randomTurn <= 10)
            {
                if (transform.localScale.x == 1)
                {
                    TurnLeft();
                }
                else if (transform.localScale.x == -1)
                {
                    TurnRight();
                }
            }
        }
        else
        {
            moveOrNot = false;
        }
    }

    void ProcessWalkingAnimation()
    {
        if (!moveOrNot || walkingSprites == null || walkingSprites.Length == 0)
        {
            frame = 0;
            spr.sprite = standingSprite;
            return;
        }

        animCounter -= Time.deltaTime;
        if (animCounter <= 0)
        {
            spr.sprite = walkingSprites[frame];
            frame = (frame + 1) % walkingSprites.Length;
            animCounter = animationSpeed;
        }
    }

    void TurnRight()
    {
        MovingDirection = new Vector3(movementSpeed, 0, 0);
        transform.localScale = new Vector3(1, 1, 1);
    }

    void TurnLeft()
    {
        MovingDirection = new Vector3(-movementSpeed, 0, 0);
        transform.localScale = new Vector3(-1, 1, 1);
    }
}
