/*
 * Runs the lift feature. TurnOnLiftMenu fades the floor labels out and the lift sprite in. A
 * keypad of up to three digits builds a floor number, and the lift and camera then ease to that
 * floor. Opening the door there grants a random reward. EnterFloor checks the typed number and
 * calls MoveLift, which starts two SmoothStepToTarget coroutines; when they finish they update the
 * door button and pop the lift board back in. TurnOffLiftMenu sends the lift back to floor 0 and
 * restores the floor visuals. The liftIsMoving and liftIsResetting flags are shared by the
 * coroutines and the keypad, so EnterFloor refuses a new floor while either is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BitBenderGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class FloorLiftHandler : MonoBehaviour {
    [SerializeField]
    private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField]
    private GameObject gameCamera;
    [SerializeField]
    private GameObject lift;
    [SerializeField]
    private GameObject closeLiftMenuCanvasBG;
    [SerializeField]
    private PopupCanvasManager popupCanvasManager;
    [SerializeField]
    private Animator liftAnim; //The main animator which play the open and close animation
    [SerializeField]
    private GameObject bottomMenuCanvas;
    [SerializeField]
    private GameObject liftPageCanvas;
    [SerializeField]
    private Animator liftRewardAnim;
    [SerializeField]
    private GameObject moneyRewardAnim;
    [SerializeField]
    private GameObject questNotifications;
    [SerializeField]
    private CurrencyManager currencyManager;
    [SerializeField]
    private GameObject liftNotification;
    [SerializeField]
    private TopMenuControlHandler topMenuControlHandler;
    [SerializeField]
    private PerksControlHandler perksControlHandler;
    private FloorDataHandler floorDataHandler;
    private FloorBuilderHandler floorBuilderHandler;
    private MasterLiftPatientSpawnerHandler masterLiftPatientSpawnerHandler;
    /// <summary>
    /// Set by MoveLift and cleared by the first SmoothStepToTarget coroutine to finish, so the
    /// arrival handling runs once per move.
    /// </summary>
    private bool liftIsMoving;
    /// <summary>
    /// Set by ResetLiftPositionToInitial and cleared when MoveLiftToInitial or SmoothStepToTarget
    /// ends; while true, EnterFloor rejects input and TurnOffLiftMenu skips a second reset.
    /// </summary>
    private bool liftIsResetting;
    /// <summary>
    /// Floor number built by EnterFloor from the keypad digits, kept after the digits are cleared
    /// so CallMoveLift and ProcessLiftRewards can read it.
    /// </summary>
    private int floorToGo;
    /// <summary>
    /// Floor the lift is at or heading to; MoveLift updates it as soon as a move starts, not when
    /// the move ends.
    /// </summary>
    private int liftFloorIndex;
    /// <summary>
    /// True from OpenLiftDoor until EnableLiftButton, readable through GetLiftTaskDone.
    /// </summary>
    private bool liftTaskDone;
    /// <summary>
    /// Per-floor movement units before the perk multiplier; moving 3 floors with a multiplier of 1
    /// gives a duration of 180.
    /// </summary>
    private int liftDurationPerFloor = 60; //The duration
    [Header("Lift Board")]
    [SerializeField]
    private Animator liftCanvasAnimator; //The main animator which pop the lift board in and out
    [SerializeField]
    private Animator openLiftDoorAnimator; //The animator which control the button animation
    [SerializeField]
    private TextMeshProUGUI liftNumberEnterCalc;
    [SerializeField]
    private Button openLiftDoorButton;
    [Header("Top Menu Buttons")]
    [SerializeField]
    private MailControlHandler mailControlHandler;
    [Header("Bottom Menu Buttons")]
    [SerializeField]
    private GameObject towerButton;
    [SerializeField]
    private GameObject staffButton;
    [SerializeField]
    private GameObject questButton;
    [SerializeField]
    private GameObject taskButton;
    [SerializeField]
    private GameObject liftButton;
    [SerializeField]
    private GameObject libraryButton;
    [SerializeField]
    private GameObject shopButton;
    [Header("Sound")]
    [SerializeField]
    private GameObject liftMovingSound;
    [SerializeField]
    private SoundManager soundManager;
    [Header("Sprites")]
    [SerializeField]
    private Sprite openLiftButtonSprite; //The button spite of the finishing task animation of the lift
    [SerializeField]
    private Sprite openLiftGlowButtonSprite; //The blinking animation of the lift
    /// <summary>
    /// The three keypad digit slots in typing order; 1000 marks an empty slot, a value no key from
    /// 0 to 9 can produce.
    /// </summary>
    private int firstNum = 1000;
    private int secondNum = 1000;
    private int thirdNum = 1000;
    void Start() {
        // These components are looked up on this same GameObject, so they must sit beside this
        // handler.
        floorDataHandler = GetComponent<FloorDataHandler>();
        floorBuilderHandler = GetComponent<FloorBuilderHandler>();
        masterLiftPatientSpawnerHandler = GetComponent<MasterLiftPatientSpawnerHandler>();
        // The lift button starts greyed out and non-interactive; EnableLiftButton or
        // EnableTopAndBottomMenu makes it usable again.
        DisableAndTurnObjectIntoGreyishColor(liftButton);
    }
    public void TurnOnLiftMenu() {
        liftNotification.SetActive(false);
        DisableAllBottoMenuButtons();
        // These static flags are raised here and cleared in both TurnOff methods.
        CameraHandler.isInMenu = true;
        TouchInputController.isInMenu = true;
        liftAnim.enabled = true;
        liftAnim.SetTrigger("OpenLift");
        liftAnim.GetComponent<LiftReSkinAnimation>().enabled = true;
        soundManager.PlayOpenLiftDoorSFX();
        Color shadowAlpha = new Color(0.75f, 0.75f, 0.75f, 1f);
        // The open-door button stays greyed until a move ends on the floor the patient spawner
        // asks for, as checked in SmoothStepToTarget.
        openLiftDoorButton.interactable = false;
        openLiftDoorButton.GetComponent<Image>().color = shadowAlpha;
        StartCoroutine(MoveCameraToInitial());
        List<GameObject> theRooms = floorDataHandler.rooms;
        // For every room, hides children 1 and 2 of child 4 and shows child 3 of child 4 and child
        // 1 of child 5; both TurnOff methods reverse this, which relies on that fixed child order.
        for (int i = 0; i < theRooms.Count; i++) {
            theRooms[i].transform.GetChild(4).transform.GetChild(1).gameObject.SetActive(false);
            theRooms[i].transform.GetChild(4).transform.GetChild(2).gameObject.SetActive(false);
            theRooms[i].transform.GetChild(4).transform.GetChild(3).gameObject.SetActive(true);
            theRooms[i].transform.GetChild(5).transform.GetChild(1).gameObject.SetActive(true);
        }
        // Fades the rooms' child-0 label and sprite out while the lift sprite fades in.
        StartCoroutine(AlphaFadeToClear());
    }
    public void TurnOffLiftMenu(bool isLiftButton) {
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        // Skips starting a second return trip while one is already running.
        if (liftIsResetting == false) {
            ResetLiftPositionToInitial();
        }
        // The lift-button path fades the visuals back over several frames; the other path sets the
        // final colours at once.
        if (isLiftButton) {
            List<GameObject> theRooms = floorDataHandler.rooms;
            for (int i = 0; i < theRooms.Count; i++) {
                // rooms[i] and the saved floors[i] are paired by index, so the saved floors list
                // must be at least as long as rooms.
                string roomName = floorDataHandler.saveLoadData.playerData.floors[i].room.roomName;
                // Construction and empty floors only lose the extra children shown in menu mode;
                // they do not get children 1 and 2 of child 4 back.
                if (roomName == "Construction" || roomName == "EmptyFloor") {
                    theRooms[i].transform.GetChild(4).transform.GetChild(3).gameObject.SetActive(false);
                    theRooms[i].transform.GetChild(5).transform.GetChild(1).gameObject.SetActive(false);
                }
                else {
                    theRooms[i].transform.GetChild(4).transform.GetChild(1).gameObject.SetActive(true);
                    theRooms[i].transform.GetChild(4).transform.GetChild(2).gameObject.SetActive(true);
                    theRooms[i].transform.GetChild(4).transform.GetChild(3).gameObject.SetActive(false);
                    theRooms[i].transform.GetChild(5).transform.GetChild(1).gameObject.SetActive(false);
                }
            }
            StartCoroutine(ClearToSolidAlpha());
        }
        else {
            if (!isLiftButton) {
                // The lift button is greyed here, since this path is taken without the lift
                // button.
                DisableAndTurnObjectIntoGreyishColor(liftButton);
            }
            List<GameObject> theRooms = floorDataHandler.rooms;
            for (int i = 0; i < theRooms.Count; i++) {
                string roomName = floorDataHandler.saveLoadData.playerData.floors[i].room.roomName;
                if (roomName == "Construction" || roomName == "EmptyFloor") {
                    // Unlike the faded path, the label and sprite alphas are restored here
                    // directly to 1.
                    theRooms[i].transform.GetChild(4).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(1.0f, 1.0f, 1.0f, 1f);
                    theRooms[i].transform.GetChild(5).transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1f);
                    theRooms[i].transform.GetChild(4).transform.GetChild(3).gameObject.SetActive(false);
                    theRooms[i].transform.GetChild(5).transform.GetChild(1).gameObject.SetActive(false);
                }
                else {
                    theRooms[i].transform.GetChild(4).transform.GetChild(1).gameObject.SetActive(true);
                    theRooms[i].transform.GetChild(4).transform.GetChild(2).gameObject.SetActive(true);
                    theRooms[i].transform.GetChild(4).transform.GetChild(3).gameObject.SetActive(false);
                    theRooms[i].transform.GetChild(5).transform.GetChild(1).gameObject.SetActive(false);
                    theRooms[i].transform.GetChild(4).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(1.0f, 1.0f, 1.0f, 1f);
                    theRooms[i].transform.GetChild(5).transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1f);
                }
            }
            // Hides the lift sprite at once, the end state ClearToSolidAlpha would otherwise reach
            // over several frames.
            lift.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
    }
    public void TurnOffLiftMenuAfterTaskDone() {
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
        // Closes the lift page and bottom canvas right away instead of fading through
        // TurnOffLiftMenu; the lift is not reset to floor 0 here.
        liftPageCanvas.SetActive(false);
        bottomMenuCanvas.SetActive(false);
        // The button is greyed first, but EnableTopAndBottomMenu below sets it solid and
        // interactive again, so the net result is an enabled lift button.
        DisableAndTurnObjectIntoGreyishColor(liftButton);
        overallMenuControlHandler.ResetLiftButtonAnimation();
        EnableTopAndBottomMenu();
        List<GameObject> theRooms = floorDataHandler.rooms;
        for (int i = 0; i < theRooms.Count; i++) {
            string roomName = floorDataHandler.saveLoadData.playerData.floors[i].room.roomName;
            if (roomName == "Construction" || roomName == "EmptyFloor") {
                theRooms[i].transform.GetChild(4).transform.GetChild(3).gameObject.SetActive(false);
                theRooms[i].transform.GetChild(5).transform.GetChild(1).gameObject.SetActive(false);
            }
            else {
                theRooms[i].transform.GetChild(4).transform.GetChild(1).gameObject.SetActive(true);
                theRooms[i].transform.GetChild(4).transform.GetChild(2).gameObject.SetActive(true);
                theRooms[i].transform.GetChild(4).transform.GetChild(3).gameObject.SetActive(false);
                theRooms[i].transform.GetChild(5).transform.GetChild(1).gameObject.SetActive(false);
            }
        }
        StartCoroutine(ClearToSolidAlpha());
    }
    /// <summary>
    /// Each pass moves the floor alpha down and the lift alpha up by smoothDeltaTime times 10; at
    /// about 60 frames per second that is about 0.17 per pass, so the fade takes roughly six
    /// passes. The loop stops once the floor alpha is at or below 0, and the last value written can
    /// be slightly below 0 or above 1.
    /// </summary>
    IEnumerator AlphaFadeToClear() {
        List<GameObject> theFloors = floorDataHandler.rooms;
        float liftAlpha = 0f;
        float alpha = 1f;
        float targetAlpha = 0f;
        while (alpha > targetAlpha) {
            alpha -= Time.smoothDeltaTime * 10f;
            liftAlpha += Time.smoothDeltaTime * 10f;
            for (int i = 0; i < theFloors.Count; i++) {
                var shadowAlpha = new Color(1.0f, 1.0f, 1.0f, alpha);
                theFloors[i].transform.GetChild(4).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = shadowAlpha;
                theFloors[i].transform.GetChild(5).transform.GetChild(0).GetComponent<SpriteRenderer>().color = shadowAlpha;
            }
            var newLiftAlpha = new Color(1.0f, 1.0f, 1.0f, liftAlpha);
            lift.GetComponent<SpriteRenderer>().color = newLiftAlpha;
            // Waiting about one smoothed frame between passes spreads the fade over several
            // frames.
            yield return new WaitForSeconds(Time.smoothDeltaTime);
        }
    }
    /// <summary>
    /// Mirror of AlphaFadeToClear: the floor labels and sprites fade in while the lift sprite fades
    /// out, at the same rate of smoothDeltaTime times 10 per pass.
    /// </summary>
    IEnumerator ClearToSolidAlpha() {
        List<GameObject> theFloors = floorDataHandler.rooms;
        float liftAlpha = 1f;
        float alpha = 0f;
        float targetAlpha = 1f;
        while (alpha < targetAlpha) {
            alpha += Time.smoothDeltaTime * 10f;
            liftAlpha -= Time.smoothDeltaTime * 10f;
            for (int i = 0; i < theFloors.Count; i++) {
                var shadowAlpha = new Color(1.0f, 1.0f, 1.0f, alpha);
                theFloors[i].transform.GetChild(4).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = shadowAlpha;
                theFloors[i].transform.GetChild(5).transform.GetChild(0).GetComponent<SpriteRenderer>().color = shadowAlpha;
            }
            var newLiftAlpha = new Color(1.0f, 1.0f, 1.0f, liftAlpha);
            lift.GetComponent<SpriteRenderer>().color = newLiftAlpha;
            yield return new WaitForSeconds(Time.smoothDeltaTime);
        }
    }
    /// <summary>
    /// Eases actor from start to end with SmoothStep. Time advances by smoothDeltaTime times 60 per
    /// frame, so a duration of 180 lasts about 3 seconds. A duration of 0, as for a move to the
    /// current floor, skips the loop and snaps to the end. MoveLift runs two copies at once, for
    /// the lift and the camera, and both reach the arrival code below.
    /// </summary>
    IEnumerator SmoothStepToTarget(Vector3 startPosition, Vector3 endPosition, GameObject actor, int newDuration) {
        float duration = newDuration;
        float lerp = 0f;
        float smoothLerp = 0f;
        float elapsedTime = 0f;
        while ((lerp < 1) && (duration > 0))
        {
            lerp = Mathf.Lerp(0f, 1f, elapsedTime / duration);
            smoothLerp = Mathf.SmoothStep(0f, 1f, lerp);
            actor.transform.position = Vector3.Lerp(startPosition, endPosition, smoothLerp);
            // Time grows in units of one-sixtieth of a second, matching liftDurationPerFloor of 60
            // per floor.
            elapsedTime += Time.smoothDeltaTime * 60f;
            yield return null;
        }
        // Snaps exactly to the target, since the last eased step can fall short of it.
        actor.transform.position = endPosition;
        liftMovingSound.SetActive(false);
        // Only the first of the two coroutines sees liftIsMoving still true; it clears the flag,
        // so the board pops in once.
        if (liftIsMoving) {
            // liftFloorIndex already holds the destination because MoveLift set it before the
            // coroutines ran.
            if (masterLiftPatientSpawnerHandler.GetLiftFloorToGo() == liftFloorIndex) {
                // Arriving on the requested floor makes the open-door button blink, interactive,
                // and fully lit with the glow sprite; any other floor leaves it greyed with the
                // plain sprite.
                openLiftDoorAnimator.SetBool("OpenLiftDoorButtonBlink", true);
                openLiftDoorButton.interactable = true;
                openLiftDoorButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                openLiftDoorButton.GetComponent<Image>().sprite = openLiftGlowButtonSprite;
            }
            else {
                openLiftDoorAnimator.SetBool("OpenLiftDoorButtonBlink", false);
                openLiftDoorButton.interactable = false;
                openLiftDoorButton.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
                openLiftDoorButton.GetComponent<Image>().sprite = openLiftButtonSprite;
            }
            liftCanvasAnimator.SetTrigger("LiftMenuPopIn");
            liftIsMoving = false;
        }
        if (liftIsResetting) {
            liftIsResetting = false;
        }
    }
    /// <summary>
    /// Eases the camera back to the fixed position (0, -2, -10); time advances by deltaTime times
    /// 20, so the duration of 5 lasts about a quarter second.
    /// </summary>
    IEnumerator MoveCameraToInitial() {
        Vector3 startPosition = gameCamera.transform.position;
        Vector3 endPosition = new Vector3(0, -2, -10);
        float duration = 5f;
        float lerp = 0f;
        float smoothLerp = 0f;
        float elapsedTime = 0f;
        while (lerp < 1f && duration > 0) {
            lerp = Mathf.Lerp(0f, 1f, elapsedTime / duration);
            smoothLerp = Mathf.SmoothStep(0f, 1f, lerp);
            gameCamera.transform.position = Vector3.Lerp(startPosition, endPosition, smoothLerp);
            elapsedTime += Time.deltaTime * 20f;
            yield return null;
        }
        gameCamera.transform.position = endPosition;
    }
    /// <summary>
    /// Eases the lift back to its floor-0 position. The duration passed in is 20 per floor and time
    /// advances by deltaTime times 20, so a return from floor 3 takes about 3 seconds.
    /// </summary>
    IEnumerator MoveLiftToInitial(int newDuration) {
        Vector3 startPosition = lift.transform.position;
        Vector3 endPosition = new Vector3(2.247f, -2.95f, 0);
        float duration = newDuration;
        float lerp = 0f;
        float smoothLerp = 0f;
        float elapsedTime = 0f;
        while (lerp < 1f && duration > 0) {
            lerp = Mathf.Lerp(0f, 1f, elapsedTime / duration);
            smoothLerp = Mathf.SmoothStep(0f, 1f, lerp);
            lift.transform.position = Vector3.Lerp(startPosition, endPosition, smoothLerp);
            elapsedTime += Time.deltaTime * 20f;
            yield return null;
        }
        lift.transform.position = endPosition;
        // ResetLiftPositionToInitial sets liftIsResetting only after starting this coroutine. The
        // flag is still in place here because the call always passes a duration of at least 20, so
        // the loop yields before this check. Clearing it also releases the patient spawner's
        // liftIsOperating flag.
        if (liftIsResetting) {
            liftIsResetting = false;
            masterLiftPatientSpawnerHandler.liftIsOperating = false;
        }
    }
    //The following are all the lift keypad action trigger
    public void Zero() {
        UpdateCalculatorNumber(0);
    }
    public void One() {
        UpdateCalculatorNumber(1);
    }
    public void Two() {
        UpdateCalculatorNumber(2);
    }
    public void Three() {
        UpdateCalculatorNumber(3);
    }
    public void Four() {
        UpdateCalculatorNumber(4);
    }
    public void Five() {
        UpdateCalculatorNumber(5);
    }
    public void Six() {
        UpdateCalculatorNumber(6);
    }
    public void Seven() {
        UpdateCalculatorNumber(7);
    }
    public void Eight() {
        UpdateCalculatorNumber(8);
    }
    public void Nine() {
        UpdateCalculatorNumber(9);
    }
    /// <summary>
    /// Turns the typed digits into floorToGo: 1, 2, 3 gives 100 + 20 + 3 = 123; 4, 7 gives 40 + 7 =
    /// 47; a single 5 gives 5. The digit slots are cleared whenever a number was built, even if an
    /// error popup follows. The floor check below tests floorToGo, which keeps its earlier value
    /// when no digits were typed.
    /// </summary>
    public void EnterFloor() {
        soundManager.PlayLiftButtonSFX();
        bool floorNumberEntered = false;
        if (firstNum != 1000 && secondNum != 1000 && thirdNum != 1000) {
            firstNum = firstNum * 100;
            secondNum = secondNum * 10;
            floorToGo = firstNum + secondNum + thirdNum;
            ResetLiftNum();
            floorNumberEntered = true;
        }
        else if (firstNum != 1000 && secondNum != 1000) {
            firstNum = firstNum * 10;
            floorToGo = firstNum + secondNum;
            ResetLiftNum();
            floorNumberEntered = true;
        }
        else if (firstNum != 1000 && secondNum == 1000 && thirdNum == 1000) {
            floorToGo = firstNum;
            ResetLiftNum();
            floorNumberEntered = true;
        }
        // Any floor at or above _totalFloor - 1 is rejected before the moving or number checks are
        // reached.
        if (floorToGo >= ConstVariable._totalFloor - 1) {
            popupCanvasManager.ActivatePopupError("Invalid floor number entered");
        }
        else if (liftIsMoving || liftIsResetting) {
            popupCanvasManager.ActivatePopupError("Lift is moving");
        }
        else {
            if (liftIsMoving == false && liftIsResetting == false) {
                if (floorNumberEntered == false) {
                    popupCanvasManager.ActivatePopupError("Please enter a floor number");
                }
                else {
                    // A lift sprite named "0" starts the move at once. Any other sprite name plays
                    // CloseLift and hides the board without moving; CallMoveLift, being public,
                    // can start the move later with the stored floorToGo.
                    if (lift.GetComponent<SpriteRenderer>().sprite.name == 0.ToString()) {
                        CallMoveLift();
                        PopOutLiftBoard();
                        floorNumberEntered = false;
                    }
                    else {
                        if (lift.GetComponent<SpriteRenderer>().sprite.name != 0.ToString()) {
                            liftAnim.enabled = true;
                            liftAnim.SetTrigger("CloseLift");
                            soundManager.PlayOpenLiftDoorSFX();
                        }
                        PopOutLiftBoard();
                        floorNumberEntered = false;
                    }
                }
            }
        }
    }
    public void CallMoveLift() {
        MoveLift(floorToGo);
    }
    void MoveLift(int floorToGo) {
        liftIsMoving = true;
        liftMovingSound.SetActive(true);
        // Both targets shift vertically by _newFloorYOffset per floor of difference, and the lift
        // keeps its fixed x of 2.247. The duration is floors travelled × 60 × GetLiftI(), rounded,
        // so lift and camera get equal durations and arrive together.
        StartCoroutine(SmoothStepToTarget(lift.transform.position, new Vector3(2.247f, lift.transform.position.y + ConstVariable._newFloorYOffset * (floorToGo - liftFloorIndex), 0), lift, Mathf.RoundToInt(Math.Abs(floorToGo - liftFloorIndex) * liftDurationPerFloor * perksControlHandler.GetLiftI())));
        StartCoroutine(SmoothStepToTarget(gameCamera.transform.position, new Vector3(0, gameCamera.transform.position.y + ConstVariable._newFloorYOffset * (floorToGo - liftFloorIndex), -10), gameCamera, Mathf.RoundToInt(Math.Abs(floorToGo - liftFloorIndex) * liftDurationPerFloor * perksControlHandler.GetLiftI())));
        // Updated immediately so the arrival check and any later reset use the new floor.
        liftFloorIndex = floorToGo;
    }
    public void ClearFloor() {
        soundManager.PlayLiftButtonSFX();
        ResetLiftNum();
    }
    //The following are to process the lift reward after the task is done
    public void OpenLiftDoor() {
        soundManager.PlayLiftButtonSFX();
        PopOutLiftBoard();
        openLiftDoorButton.interactable = false;
        liftTaskDone = true;
        liftAnim.enabled = true;
        liftAnim.SetTrigger("OpenLift");
        openLiftDoorAnimator.SetBool("OpenLiftDoorButtonBlink", false);
        ProcessLiftRewards();
        soundManager.PlayOpenLiftDoorSFX();
    }
    void ProcessLiftRewards() {
        // The roll is an integer from 0 to 99: 0–70 pays coins (71 values), 71–80 staff tickets,
        // 81–90 blueprint tickets, and 91–99 gems.
        int rewardRoll = UnityEngine.Random.Range(0, 100);
        soundManager.PlayLiftReceivedSFX();
        if (rewardRoll <= 70) {
            // Coins roll from 100 to 249 and are multiplied by _totalFloor and the GetLiftII perk
            // value, then rounded; the same formula is used whichever way the bonus roll falls.
            int coinAmount = UnityEngine.Random.Range(100, 250);
            int bonusRoll = UnityEngine.Random.Range(0, 100);
            int coinToGet;
            if (floorToGo != 0 && bonusRoll >= 50)
                coinToGet = Mathf.RoundToInt(coinAmount * ConstVariable._totalFloor * perksControlHandler.GetLiftII());
            else
                coinToGet = Mathf.RoundToInt(coinAmount * ConstVariable._totalFloor * perksControlHandler.GetLiftII());
            currencyManager.AddMoney(coinToGet);
            liftRewardAnim.SetTrigger("MoneyPop");
            liftRewardAnim.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = "$" + FormatNumber(coinToGet);
        }
        else if (rewardRoll > 70 && rewardRoll <= 80) {
            // Tickets roll 1 or 2, since the integer Range maximum is exclusive, before the perk
            // multiplier and rounding; the displayed count is recomputed with the same formula.
            int staffTicketAmount = UnityEngine.Random.Range(1, 3);
            currencyManager.AddStaffTicket(Mathf.RoundToInt(staffTicketAmount * perksControlHandler.GetLiftII()));
            liftRewardAnim.SetTrigger("StaffTicketPop");
            liftRewardAnim.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = Mathf.RoundToInt(staffTicketAmount * perksControlHandler.GetLiftII()).ToString();
        }
        else if (rewardRoll > 80 && rewardRoll <= 90) {
            int blueprintTicketAmount = UnityEngine.Random.Range(1, 3);
            currencyManager.AddBlueprintTicket(Mathf.RoundToInt(blueprintTicketAmount * perksControlHandler.GetLiftII()));
            liftRewardAnim.SetTrigger("BlueprintTicketPop");
            liftRewardAnim.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = Mathf.RoundToInt(blueprintTicketAmount * perksControlHandler.GetLiftII()).ToString();
        }
        else if (rewardRoll > 90 && rewardRoll <= 100) {
            // Gems roll from 1 to 9 before the perk multiplier.
            int gemAmount = UnityEngine.Random.Range(1, 10);
            currencyManager.AddGem(Mathf.RoundToInt(gemAmount * perksControlHandler.GetLiftII()));
            liftRewardAnim.SetTrigger("GemPop");
            liftRewardAnim.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = Mathf.RoundToInt(gemAmount * perksControlHandler.GetLiftII()).ToString();
        }
    }
    /// <summary>
    /// Fills the first empty digit slot and shows the digits typed so far; once all three are
    /// filled, further digits are ignored until EnterFloor or ClearFloor resets the slots.
    /// </summary>
    void UpdateCalculatorNumber(int number) {
        liftNumberEnterCalc.gameObject.SetActive(true);
        soundManager.PlayLiftButtonSFX();
        if (firstNum == 1000) {
            firstNum = number;
            liftNumberEnterCalc.text = firstNum.ToString();
        }
        else if (secondNum == 1000) {
            secondNum = number;
            liftNumberEnterCalc.text = firstNum.ToString() + secondNum;
        }
        else if (thirdNum == 1000) {
            thirdNum = number;
            liftNumberEnterCalc.text = firstNum.ToString() + secondNum.ToString() + thirdNum;
        }
    }
    void ResetLiftNum() {
        liftNumberEnterCalc.gameObject.SetActive(false);
        firstNum = 1000;
        secondNum = 1000;
        thirdNum = 1000;
    }
    /// <summary>
    /// Does nothing at floor 0. Otherwise it greys the lift button, starts the eased return at 20
    /// units per floor, and resets liftFloorIndex to 0 right away.
    /// </summary>
    public void ResetLiftPositionToInitial() {
        if (liftFloorIndex == 0)
            return;
        DisableAndTurnObjectIntoGreyishColor(liftButton);
        StartCoroutine(MoveLiftToInitial(Math.Abs(-liftFloorIndex) * 20));
        liftIsResetting = true;
        liftFloorIndex = 0;
    }
    void DisableAllBottoMenuButtons() {
        DisableAndTurnObjectIntoGreyishColor(towerButton);
        DisableAndTurnObjectIntoGreyishColor(staffButton);
        DisableAndTurnObjectIntoGreyishColor(questButton);
        DisableAndTurnObjectIntoGreyishColor(liftButton);
        DisableAndTurnObjectIntoGreyishColor(taskButton);
        // The lift button's label, child 1, is also dimmed to alpha 0.75; EnableTopAndBottomMenu
        // restores it to full white.
        liftButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = new Color(0.75f, 0.75f, 0.75f, 0.75f);
        DisableAndTurnObjectIntoGreyishColor(libraryButton);
        DisableAndTurnObjectIntoGreyishColor(shopButton);
    }
    /// <summary>
    /// Asks the other menu handlers to decide which top and bottom controls to show, then leaves
    /// the lift button interactive and fully opaque, label included.
    /// </summary>
    void EnableTopAndBottomMenu() {
        questNotifications.SetActive(true);
        mailControlHandler.EnableOrDisableMailButton();
        topMenuControlHandler.EnableOrDisableReceptionWarningButton();
        topMenuControlHandler.EnableOrDisablePatientBoosterCanvas();
        topMenuControlHandler.EnableOrDisableMarketingBoosterCanvas();
        overallMenuControlHandler.DisableOrEnableMenuButtons();
        EnableAndTurnObjectIntoSolidColor(liftButton);
        liftButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = new Color(1f, 1f, 1f, 1f);
    }
    /// <summary>
    /// Requires a Button and an Image on actor and an Image on its first child; the first child's
    /// Image is greyed along with it.
    /// </summary>
    void DisableAndTurnObjectIntoGreyishColor(GameObject actor) {
        var greyishColor = new Color(0.75f, 0.75f, 0.75f, 1);
        actor.GetComponent<Button>().interactable = false;
        actor.GetComponent<Image>().color = greyishColor;
        actor.transform.GetChild(0).GetComponent<Image>().color = greyishColor;
    }
    void EnableAndTurnObjectIntoSolidColor(GameObject actor) {
        var solidColor = new Color(1, 1, 1, 1);
        actor.GetComponent<Button>().interactable = true;
        actor.GetComponent<Image>().color = solidColor;
        actor.transform.GetChild(0).GetComponent<Image>().color = solidColor;
    }
    ///All these function are called by another script
    public void EnableLiftButton() {
        liftTaskDone = false;
        EnableAndTurnObjectIntoSolidColor(liftButton);
        soundManager.PlayLiftArriveSFX();
    }
    public void PopOutLiftBoard() {
        // Resets the door button to its plain sprite so the glow sprite does not remain when the
        // board next appears.
        openLiftDoorButton.GetComponent<Image>().sprite = openLiftButtonSprite;
        liftCanvasAnimator.SetTrigger("LiftMenuPopOut");
    }
    public bool GetLiftTaskDone() {
        return liftTaskDone;
    }
    public void CloseLiftDoor() {
        liftAnim.enabled = true;
        liftAnim.SetTrigger("CloseLift");
        soundManager.PlayOpenLiftDoorSFX();
    }
    /// <summary>
    /// Adds thousands separators, and from 100,000 up divides by 1000 and appends "K": 1,234,567
    /// becomes 1234 and then "1,234K", while 99,999 stays "99,999".
    /// </summary>
    string FormatNumber(int num) {
        if (num >= 100000)
            return FormatNumber(num / 1000) + "K";
        return num.ToString("#,0");
    }
}
