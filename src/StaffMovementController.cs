using UnityEngine;

public class StaffMovementController : MonoBehaviour
{
    public float movementSpeed;

    [SerializeField] float animationSpeed = 0.1f;
    float animCounter;
    int frame;

    SpriteRenderer spr;
    Sprite standingSprite;
    Sprite[] walkingSprites;

    Vector3 MovingDirection;
    bool moveOrNot = false;
    float moveCounter;
    float moveCounterCache = 2;

    // Staff walk within the same stretch they are spawned on: -0.64 to 2.36 around the room's spawn point
    float minX, maxX;

    void Start()
    {
        StaffSO staffSO = GetComponent<StaffDataHolder>().staffSO;
        spr = GetComponent<SpriteRenderer>();
        spr.sprite = staffSO.sprite;
        standingSprite = staffSO.sprite;
        walkingSprites = staffSO.walkingSprite;

        // Staff holder (child 0 of the room) -> room -> StaffSpawnerHandler (child 2) -> spawn point (child 0)
        Transform spawnPoint = transform.parent.parent.GetChild(2).GetChild(0);
        minX = spawnPoint.position.x - 0.64f;
        maxX = spawnPoint.position.x + 2.36f;

        MovingDirection = new Vector3(movementSpeed, 0, 0);
        animCounter = animationSpeed;
        moveCounter = 0;
    }

    void Update()
    {
        UpdateMovement();
        ProcessWalkingAnimation();
    }

    void UpdateMovement()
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

    // Child 0 of the employee is the emote bubble, its child 0 the emote icon
    public void ActivateEmote(Sprite emoteSprite)
    {
        GameObject emoteBG = gameObject.transform.GetChild(0).gameObject;
        emoteBG.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = emoteSprite;
        emoteBG.SetActive(true);
    }

    public void DeactivateEmote()
    {
        GameObject emoteBG = gameObject.transform.GetChild(0).gameObject;
        emoteBG.SetActive(false);
    }
}
