/*
 * Drives an admitted patient's idle wandering and walk cycle. Every two seconds a coin flip
 * decides whether the patient walks. A walking patient paces between x = -6.3 and -3.4, flipping
 * its scale to face the way it moves. While it walks, a countdown steps through six walking
 * sprites, and when it stops the standing sprite returns. Sprites come from the
 * AdmittedPatientDataHolder on the same object, and two public methods show or hide an emote
 * bubble on the first child.
 */
using UnityEngine;

public class AdmittedPatientMovementController : MonoBehaviour
{
    float animCounter;

    /// <summary>
    /// Six flags form a one-hot cursor: the single flag left false marks the walking frame that
    /// plays next. Because firstPlayed starts true and the rest start false, the first frame shown
    /// is walkingSprites[1].
    /// </summary>
    bool secondPlayed = false, 
         thirdPlayed = false,
         fourthPlayed = false,
         fifthPlayed = false,
         sixthPlayed = false;
    SpriteRenderer spr;

    Sprite standingSprite;
    [SerializeField] Sprite[] walkingSprites;
    int frame;

    bool staffIsPaid;
    StaffDataHandler staffDataHandler;

    public float movementSpeed;
    float moveCounter;
    Vector3 MovingDirection;

    [SerializeField] float animationSpeed = 0.1f;
    bool firstPlayed = true;

    [Header("Movement")]
    [SerializeField] bool isFading = true;
    bool moveOrNot = true;
    float moveCounterCache = 2;    

    // Start is called before the first frame update
    void Start()
    {
        InitializePatientComponent();
        animCounter = animationSpeed;
        // Zero makes the first Update take a walk-or-stand decision at once instead of waiting two
        // seconds.
        moveCounter = 0;
    }

    void InitializePatientComponent()
    {
        staffDataHandler = FindObjectOfType<StaffDataHandler>();
        spr = GetComponent<SpriteRenderer>();
        // Requires an AdmittedPatientDataHolder whose patientSO is already loaded; both the
        // initial sprite and the standing sprite come from it.
        spr.sprite = GetComponent<AdmittedPatientDataHolder>().patientSO.sprite;
        standingSprite = GetComponent<AdmittedPatientDataHolder>().patientSO.sprite;
        walkingSprites = GetComponent<AdmittedPatientDataHolder>().patientSO.walkingSprite;

        // Starts facing right. Start runs only after AddComponent has returned, so the
        // movementSpeed set by the data holder is already in place here.
        MovingDirection = new Vector3(movementSpeed, 0, 0);

    }

    void Update()
    {
        UpdateMovement();

        try
        {
            // Any exception from the animation step, such as a missing walking sprite array, is
            // caught and logged with the object's name so the frame carries on.
            ProcessWalkingAnimation();
        }
        catch
        {
            print(gameObject.name + "Warning: Walking animation required attention!");
        }
    }

    void ProcessWalkingAnimation()
    {
        if (moveOrNot == true)
        {
            animCounter -= Time.deltaTime;

            // Frames advance only for a six-sprite walk set; at the default 0.1 s per frame the
            // cycle loops about every 0.6 s. Each branch shows its frame, resets the countdown,
            // clears the next flag and returns, so only one frame changes per tick.
            if (animCounter <= 0 && walkingSprites.Length == 6)
            {
                if (firstPlayed == false)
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
                else
                {
                    if (secondPlayed == false)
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
                    else
                    {
                        if (thirdPlayed == false)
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
                        else
                        {
                            if (fourthPlayed == false)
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
                            else
                            {
                                if (fifthPlayed == false)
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
                                else
                                {
                                    if (sixthPlayed == false)
                                    {
                                        spr.sprite = walkingSprites[5];
                                        animCounter = animationSpeed;
                                        // After the sixth frame, clearing firstPlayed wraps the
                                        // cycle back to index 0.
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
                        }
                    }
                }
            }
        }
        else if (moveOrNot == false)
        {
            // Resetting to firstPlayed true with the others false means walking resumes at
            // walkingSprites[1].
            firstPlayed = true;
            secondPlayed = false;
            thirdPlayed = false;
            fourthPlayed = false;
            fifthPlayed = false;
            sixthPlayed = false;

            GetComponent<SpriteRenderer>().sprite = standingSprite;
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


        if (moveOrNot == true)
        {
            // Reaching either edge of the pacing band reverses direction; between the edges the
            // current heading is kept.
            if (transform.position.x > -3.4f)
            {
                TurnLeft();
            }
            else if (transform.position.x < -6.3f)
            {
                TurnRight();
            }

            // Translate works in local space, which rotation affects but the negative x scale does
            // not, so the sign of MovingDirection alone sets the heading; at speed 0.3 the patient
            // covers 0.3 units a second.
            transform.Translate(MovingDirection * Time.smoothDeltaTime);
        }


    }

    void CalculateMoveOrNot()
    {
        // Integer Random.Range excludes its maximum, so rand is 0 to 99 and half the rolls choose
        // walking.
        int rand = Random.Range(0, 100);
        if (rand < 50)
        {
            moveOrNot = true;

            int randomTurn = Random.Range(0, 100);
            // 0 to 10 covers 11 of 100 values, so a walking decision flips direction about 11% of
            // the time; the flip happens only when the x scale is exactly 1 or -1.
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
        else if (rand >= 50)
        {
            moveOrNot = false;
        }
    }

    void TurnRight()
    {
        MovingDirection = new Vector3(movementSpeed, 0, 0);
        // Scale x of 1 faces right and -1 mirrors the sprite to face left; CalculateMoveOrNot
        // reads this scale back to learn the current facing.
        transform.localScale = new Vector3(1, 1, 1);

    }

    void TurnLeft()
    {
        MovingDirection = new Vector3(-movementSpeed, 0, 0);
        transform.localScale = new Vector3(-1, 1, 1);
    }

    public void ActivateEmote(Sprite emoteSprite)
    {
        // Expects the first child to be the emote background, with the emote icon's SpriteRenderer
        // as its own first child; the icon is set before the bubble is shown.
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
