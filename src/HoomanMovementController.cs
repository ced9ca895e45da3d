/*
 * Subclasses call LoadSprites first, since it caches the SpriteRenderer and standing sprite that
 * ProcessWalkingAnimation uses, and set minX, maxX, moveOrNot and moveCounter themselves. Each
 * frame they call UpdateWanderMovement, which rerolls walking or standing whenever moveCounter
 * runs out and moves by MovingDirection, then ProcessWalkingAnimation with moveOrNot. TurnLeft and
 * TurnRight set both the velocity and the facing scale.
 */
using UnityEngine;

// What the patient, consumer and staff movement controllers share: the walking sprites and the to-and-fro walk
// within a stretch of a floor
public abstract class HoomanMovementController : MonoBehaviour
{
    public float movementSpeed;

    [SerializeField] float animationSpeed = 0.1f;
    float animCounter;
    int frame;

    SpriteRenderer spr;
    Sprite standingSprite;
    Sprite[] walkingSprites;

    protected Vector3 MovingDirection;
    protected bool moveOrNot;
    protected float moveCounter;
    /// <summary>
    /// Seconds between rerolls of walking or standing; subclasses also start moveCounter from it.
    /// </summary>
    protected float moveCounterCache = 2;
    protected float minX, maxX;

    protected void LoadSprites(Sprite sprite, Sprite[] walkingSprite)
    {
        spr = GetComponent<SpriteRenderer>();
        spr.sprite = sprite;
        standingSprite = sprite;
        walkingSprites = walkingSprite;
        animCounter = animationSpeed;
    }

    // Walks to and fro between minX and maxX, now and then stopping or turning
    protected void UpdateWanderMovement()
    {
        moveCounter -= Time.deltaTime;

        if (moveCounter <= 0)
        {
            CalculateMoveOrNot();
            moveCounter = moveCounterCache;
        }

        if (moveOrNot)
        {
            // Bounds are checked before the step, so a walker may pass minX or maxX by one frame's
            // movement before turning.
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
        // Half the time the hooman walks; of those, rolls 0 to 10 (11 of 100) turn it round, so
        // about 5.5 percent of rerolls turn it.
        int rand = Random.Range(0, 100);
        if (rand < 50)
        {
            moveOrNot = true;

            int randomTurn = Random.Range(0, 100);
            if (randomTurn <= 10)
            {
                // Only an exact scale of 1 or -1, as TurnRight and TurnLeft set, is flipped.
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

    protected void ProcessWalkingAnimation(bool isWalking)
    {
        if (!isWalking || walkingSprites == null || walkingSprites.Length == 0)
        {
            frame = 0;
            spr.sprite = standingSprite;
            return;
        }

        animCounter -= Time.deltaTime;
        if (animCounter <= 0)
        {
            spr.sprite = walkingSprites[frame];
            // Frames wrap: with four walking sprites the order is 0, 1, 2, 3, 0.
            frame = (frame + 1) % walkingSprites.Length;
            animCounter = animationSpeed;
        }
    }

    protected void TurnRight()
    {
        MovingDirection = new Vector3(movementSpeed, 0, 0);
        transform.localScale = new Vector3(1, 1, 1);
    }

    protected void TurnLeft()
    {
        MovingDirection = new Vector3(-movementSpeed, 0, 0);
        transform.localScale = new Vector3(-1, 1, 1);
    }
}
