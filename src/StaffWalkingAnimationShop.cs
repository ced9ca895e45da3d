/*
 * Makes a shop staff image wander left and right while playing a walking cycle. Every Update runs
 * UpdateMovement, which rolls every two seconds whether to walk, moves the RectTransform
 * horizontally while walking and turns at minX or maxX. It then calls ProcessWalkingAnimation,
 * which steps through six walking sprites or shows the standing sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaffWalkingAnimationShop : MonoBehaviour
{
    [SerializeField]
    float animationSpeed = 0.1f;

    float animCounter;

    /// <summary>
    /// The six flags act as a one-hot frame pointer, and the next frame is the first flag that is
    /// false. Starting with only firstPlayed true means the first frame shown is walkingSprites[1].
    /// </summary>
    bool firstPlayed = true;
    bool secondPlayed;
    bool thirdPlayed;
    bool fourthPlayed;
    bool fifthPlayed;
    bool sixthPlayed;

    [SerializeField]
    Image spr;

    [SerializeField]
    Sprite standingSprite;

    [SerializeField]
    Sprite[] walkingSprites;

    [SerializeField]
    int minX;

    [SerializeField]
    int maxX;

    [Header("Movement")]
    [SerializeField]
    float movementSpeed;
    /// <summary>
    /// Starts moving right at 16 units per second until TurnLeft or TurnRight replaces the speed
    /// with movementSpeed.
    /// </summary>
    Vector3 MovingDirection = new Vector3(16, 0, 0);

    [SerializeField]
    bool moveOrNot;

    float moveCounter;
    /// <summary>
    /// Seconds between walk-or-stand rolls; moveCounter starts at 0, so the first roll happens on
    /// the first frame.
    /// </summary>
    float moveCounterCache = 2;

    void Update()
    {
        UpdateMovement();
        // Pressing X prints the world x position, the same value compared against minX and maxX.
        if (Input.GetKeyDown(KeyCode.X))
        {
            print(GetComponent<RectTransform>().transform.position.x);
        }
    }

    void ProcessWalkingAnimation()
    {
        if (moveOrNot)
        {
            try
            {
                animCounter -= Time.deltaTime;
                // Each time the counter runs out, one frame is shown and the next flag is cleared,
                // so frames go 0 to 5 and the sixth clears firstPlayed to loop. For example,
                // animationSpeed 0.1 gives a full cycle every 0.6 seconds.
                if (animCounter <= 0)
                {
                    if (!firstPlayed)
                    {
                        spr.sprite = walkingSprites[0];
                        animCounter = animationSpeed;

                        firstPlayed = true;
                        secondPlayed = false;
                        thirdPlayed = true;
                        fourthPlayed = true;
                        fifthPlayed = true;
                        sixthPlayed = true;
                        return;
                    }

                    if (!secondPlayed)
                    {
                        spr.sprite = walkingSprites[1];
                        animCounter = animationSpeed;

                        firstPlayed = true;
                        secondPlayed = true;
                        thirdPlayed = false;
                        fourthPlayed = true;
                        fifthPlayed = true;
                        sixthPlayed = true;
                        return;
                    }

                    if (!thirdPlayed)
                    {
                        spr.sprite = walkingSprites[2];
                        animCounter = animationSpeed;

                        firstPlayed = true;
                        secondPlayed = true;
                        thirdPlayed = true;
                        fourthPlayed = false;
                        fifthPlayed = true;
                        sixthPlayed = true;
                        return;
                    }

                    if (!fourthPlayed)
                    {
                        spr.sprite = walkingSprites[3];
                        animCounter = animationSpeed;

                        firstPlayed = true;
                        secondPlayed = true;
                        thirdPlayed = true;
                        fourthPlayed = true;
                        fifthPlayed = false;
                        sixthPlayed = true;
                        return;
                    }

                    if (!fifthPlayed)
                    {
                        spr.sprite = walkingSprites[4];
                        animCounter = animationSpeed;

                        firstPlayed = true;
                        secondPlayed = true;
                        thirdPlayed = true;
                        fourthPlayed = true;
                        fifthPlayed = true;
                        sixthPlayed = false;
                        return;
                    }

                    if (!sixthPlayed)
                    {
                        spr.sprite = walkingSprites[5];
                        animCounter = animationSpeed;

                        firstPlayed = false;
                        secondPlayed = true;
                        thirdPlayed = true;
                        fourthPlayed = true;
                        fifthPlayed = true;
                        sixthPlayed = true;
                        return;
                    }
                }
            }
            catch
            {
                // An exception here, such as walkingSprites holding fewer than six sprites, is
                // logged instead of ending Update.
                print("Unable to process walking animation - Shop staff");
            }
        }
        else if (!moveOrNot)
        {
            // Standing leaves only firstPlayed set, so the next walk resumes at walkingSprites[1].
            firstPlayed = true;
            secondPlayed = false;
            thirdPlayed = false;
            fourthPlayed = false;
            fifthPlayed = false;
            sixthPlayed = false;
            spr.sprite = standingSprite;
        }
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
            // The bounds check uses world x while movement adds to localPosition. A turn happens
            // only after the image has passed the limit; turning just flips the direction, so the
            // image moves back on later frames.
            if (GetComponent<RectTransform>().transform.position.x > maxX)
            {
                TurnLeft();
            }
            else if (GetComponent<RectTransform>().transform.position.x < minX)
            {
                TurnRight();
            }

            // MovingDirection is in units per second, so multiplying by deltaTime keeps speed
            // independent of frame rate.
            GetComponent<RectTransform>().localPosition += MovingDirection * Time.deltaTime;
        }

        ProcessWalkingAnimation();
    }

    /// <summary>
    /// Scale x of 1 faces right and -1 mirrors the image to face left; CalculateMoveOrNot reads
    /// this scale to find the current facing.
    /// </summary>
    void TurnRight()
    {
        MovingDirection = new Vector3(movementSpeed, 0, 0);
        GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    void TurnLeft()
    {
        MovingDirection = new Vector3(-movementSpeed, 0, 0);
        GetComponent<RectTransform>().localScale = new Vector3(-1, 1, 1);
    }

    void CalculateMoveOrNot()
    {
        // Integer Range(0, 100) returns 0 to 99, so below 50 is a 50% chance to walk for the next
        // two seconds. When walking, a turnRoll of 0 to 10 is an 11% chance to reverse facing; a
        // scale other than exactly 1 or -1 leaves the direction unchanged.
        int moveRoll = Random.Range(0, 100);
        if (moveRoll < 50)
        {
            moveOrNot = true;
            int turnRoll = Random.Range(0, 100);
            if (turnRoll <= 10)
            {
                if (GetComponent<RectTransform>().localScale.x == 1)
                {
                    TurnLeft();
                }
                else if (GetComponent<RectTransform>().localScale.x == -1)
                {
                    TurnRight();
                }
            }
        }
        else if (moveRoll >= 50)
        {
            moveOrNot = false;
        }
    }
}
