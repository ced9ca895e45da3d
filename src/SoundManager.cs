/*
 * Plays the game's sounds. A single shared AudioSource plays short UI clips that are swapped in on
 * demand, and dedicated AudioSources play the remaining effects through public Play methods that
 * other scripts call. Start reads the saved SFX and BGM volumes from saveLoadData and pushes them
 * to the sources. AdjustSFXVolume then scales a group of background sources down to fractions of
 * the SFX level. Update runs a random countdown that plays crowd clips while patients exist, a
 * self-restarting coroutine cycles the music, and ProcessAmbientSoundEffect shifts volume between
 * two ambient sources according to the working staff count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    #region SOUND_CLIPS

    //Script References
    [SerializeField] private SaveLoadData saveLoadData;
    /// <summary>
    /// Supplies the staff list that ProcessAmbientSoundEffect counts.
    /// </summary>
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    /// <summary>
    /// Supplies the patient list; Update plays walla only when this list is non-empty.
    /// </summary>
    [SerializeField] private PatientSaveLoadData patientSaveLoadData;
    /// <summary>
    /// Update reads its bottom menu state and suppresses walla while the Shop menu is open.
    /// </summary>
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;

    //Ambient track
    [SerializeField] private AudioSource hospitalAmbientSound;
    /// <summary>
    /// Paired with hospitalAmbientSound; ProcessAmbientSoundEffect moves volume from this one to
    /// the other as the working staff count rises.
    /// </summary>
    [SerializeField] private AudioSource airAmbientSound;

    //Audio clips
    [Header("Audio Clip")]
    [SerializeField] private AudioClip acceptQuest;
    /// <summary>
    /// Each of these clips is played through the shared audioSource by PlaySoundEffect, so starting
    /// one cuts off whichever clip that source was playing.
    /// </summary>
    [SerializeField] private AudioClip openRoomStatus;
    [SerializeField] private AudioClip collectQuestItem;
    [SerializeField] private AudioClip openStaffSelection;
    [SerializeField] private AudioClip closeStaffSelection;
    [SerializeField] private AudioClip openQuestAcceptance;
    [SerializeField] private AudioClip declineQuestAcceptance;
    [SerializeField] private AudioClip confirmMenuSelection;
    [SerializeField] private AudioClip liftButton;
    [SerializeField] private AudioClip likeOrRetweet;
    [SerializeField] private AudioClip bottomTab;
    [SerializeField] private AudioClip itemSelect;
    [SerializeField] private AudioClip openMail;
    [SerializeField] private AudioClip closeMail;
    [SerializeField] private AudioClip roomInfo;
    [SerializeField] private AudioClip staffSort;
    [SerializeField] private AudioClip staffAssign;
    [SerializeField] private AudioClip staffRemove;
    [SerializeField] private AudioClip tabSelect;
    [SerializeField] private AudioClip staffDismiss;
    [SerializeField] private AudioClip staffEmployed;
    [SerializeField] private AudioClip vehicleSelect;
    [SerializeField] private AudioClip buildButton;
    [SerializeField] private AudioClip featureUnlocked;
    [SerializeField] private AudioClip staminaFull;

    //BGM Tracks
    [SerializeField] private AudioClip[] BGMTracks;

    //Bird SFX
    [SerializeField] private AudioClip[] birdsSFX;

    //Walla SFX
    [SerializeField] private AudioClip[] wallaSFX;

    //Blueprint Select SFX
    [SerializeField] private AudioClip[] blueprintSelectSFX;

    //Audio sources
    [Header("Audio Source")]
    [SerializeField] private AudioSource completeQuest;
    /// <summary>
    /// Each of these sources plays its own assigned clip, so they can overlap one another and the
    /// shared source.
    /// </summary>
    [SerializeField] private AudioSource selectMenu;
    [SerializeField] private AudioSource cancelMenu;
    [SerializeField] private AudioSource destroyRoom;
    [SerializeField] private AudioSource upgradeRoom;
    [SerializeField] private AudioSource questPop;
    [SerializeField] private AudioSource buildRoom;
    [SerializeField] private AudioSource buildRoomComplete;
    [SerializeField] private AudioSource extendFloor;
    [SerializeField] private AudioSource upgradeRoom01;
    [SerializeField] private AudioSource upgradeRoom02;
    [SerializeField] private AudioSource upgradeRoom03;
    [SerializeField] private AudioSource liftArrived;
    [SerializeField] private AudioSource liftMoving;
    [SerializeField] private AudioSource openLiftDoor;
    [SerializeField] private AudioSource milestoneAchieved;
    [SerializeField] private AudioSource BGMPlayer;
    [SerializeField] private AudioSource tapRoom;
    [SerializeField] private AudioSource newspaperFlip;
    [SerializeField] private AudioSource magicPoof;
    [SerializeField] private AudioSource multiPull;
    [SerializeField] private AudioSource stamp;
    [SerializeField] private AudioSource openDoor;
    [SerializeField] private AudioSource closeDoor;
    [SerializeField] private AudioSource selectGeneral01;
    [SerializeField] private AudioSource text01;
    [SerializeField] private AudioSource text02;
    [SerializeField] private AudioSource text03;
    [SerializeField] private AudioSource busArriving;
    [SerializeField] private AudioSource busEngine;
    [SerializeField] private AudioSource taxiArriving;
    [SerializeField] private AudioSource taxiEngine;
    [SerializeField] private AudioSource birdSFXPlayer;
    [SerializeField] private AudioSource wallaSFXPlayer;
    [SerializeField] private AudioSource blueprintAppearingSFX;
    [SerializeField] private AudioSource openingFlashSFX;
    [SerializeField] private AudioSource doorKnockSFX;
    [SerializeField] private AudioSource liftReceivedSFX;
    [SerializeField] private AudioSource staff2BonusSFX;
    [SerializeField] private AudioSource cashRegisterSFX;
    [SerializeField] private AudioSource receptionEmptySFX;

    //Private params
    private AudioSource audioSource;
    private int bgmTrackCounter;
    /// <summary>
    /// Counts completed plays of the current BGM track; PlayBGM switches tracks when it reaches 2.
    /// </summary>
    private int bgmPlayCounter;
    /// <summary>
    /// Pool of BGMTracks indices not yet used in the current cycle; PlayBGM removes entries and
    /// refills the pool with 0, 1, 2 once it is empty.
    /// </summary>
    private List<int> bgmTrackList = new List<int>(){0, 1, 2};
    /// <summary>
    /// An index into bgmTrackList rather than into BGMTracks. For example, if the list is [0, 2]
    /// and this is 1, BGMTracks[2] plays.
    /// </summary>
    private int bgmTrackChosen;
    /// <summary>
    /// Seconds left until the next walla attempt; Update reloads it with a random whole number from
    /// 30 to 59.
    /// </summary>
    private float wallaPlayCounter;

    #endregion

    private void Start()
    {
        // This must run before UpdateSoundVolume, because AdjustSFXVolume writes to
        // audioSource.volume.
        audioSource = GetComponent<AudioSource>();

        // The int overload of Random.Range excludes its maximum, so with the three-entry pool this
        // yields 0, 1 or 2.
        bgmTrackChosen = Random.Range(0, bgmTrackList.Count);

        wallaPlayCounter = Random.Range(30, 60);

        // UpdateSoundVolume calls SetBGSFXVolume again through AdjustSFXVolume with the same saved
        // value, so the background levels end up the same either way.
        SetBGSFXVolume(saveLoadData.playerData.sfxVolume);

        UpdateSoundVolume();

        // Starts the music loop. PlayBGM restarts itself after each clip, so it runs for as long
        // as this component is active.
        StartCoroutine(PlayBGM());
    }

    /// <summary>
    /// Gives the ambient, text, vehicle and upgrade sources their own level derived from the SFX
    /// setting. For example, at 1 the bird source gets 0.1, walla 0.2, text and vehicle sources
    /// 0.25 each, and the three upgrade sources 1.
    /// </summary>
    private void SetBGSFXVolume(float newVolume)
    {
        // Any nonzero value takes the scaling branch. Only an exact 0 reaches the branch below,
        // which silences every source it lists.
        if (newVolume != 0)
        {
            //Bird
            birdSFXPlayer.volume = newVolume / 10f;

            //Walla 
            wallaSFXPlayer.volume = newVolume / 5f;

            //Text 1
            text01.volume = newVolume / 4f;

            //Text 2
            text02.volume = newVolume / 4f;

            //Text 3
            text03.volume = newVolume / 4f;

            //Bus Arriving
            busArriving.volume = newVolume / 4f;

            //Bus Engine
            busEngine.volume = newVolume / 4f;

            //Taxi Arriving
            taxiArriving.volume = newVolume / 4f;

            //Taxi Engine
            taxiEngine.volume = newVolume / 4f;

            //Upgrade 1
            upgradeRoom01.volume = newVolume;

            //Upgrade 2
            upgradeRoom02.volume = newVolume;

            //Upgrade 3
            upgradeRoom03.volume = newVolume;
        }
        else if (newVolume <= 0)
        {
            //Bird
            birdSFXPlayer.volume = 0;

            //Walla 
            wallaSFXPlayer.volume = 0;

            //Text 1
            text01.volume = 0;

            //Text 2
            text02.volume = 0;

            //Text 3
            text03.volume = 0;

            //Bus Arriving
            busArriving.volume = 0f;

            //Bus Engine
            busEngine.volume = 0f;

            //Taxi Arriving
            taxiArriving.volume = 0f;

            //Taxi Engine
            taxiEngine.volume = 0f;

            //Upgrade 1
            upgradeRoom01.volume = 0f;

            //Upgrade 2
            upgradeRoom02.volume = 0f;

            //Upgrade 3
            upgradeRoom03.volume = 0f;
        }
    }

    private void Update()
    {
        //Keep track of walla play counter
        wallaPlayCounter -= Time.deltaTime;

        // The timer is reloaded whether or not walla actually plays. A blocked attempt therefore
        // waits a full new interval rather than retrying on the next frame.
        if(wallaPlayCounter <= 0)
        {

            // Read fresh on each attempt, so patients added or removed since the last attempt are
            // taken into account.
            int currentPatientCount = patientSaveLoadData.patientData.patients.Count;

            if(currentPatientCount > 0
            && overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Shop)
            {
                PlayWallaSFX();
            }

            // Whole-number range: the int overload gives 30 to 59 seconds.
            wallaPlayCounter = Random.Range(30, 60);
        }
    }

    #region SOUND_EFFECTS

    public void PlayCompleteQuestSFX()
    {
        completeQuest.Play();
    }

    public void PlaySelectMenuSFX()
    {
        selectMenu.Play();
    }

    public void PlayCancelMenuSFX()
    {
        cancelMenu.Play();
    }

    public void PlayDestroyRoomSFX()
    {
        destroyRoom.Play();
    }

    public void PlayUpgradeRoomSFX()
    {
        upgradeRoom.Play();
    }

    public void PlayQuestPopSFX()
    {
        questPop.Play();
    }

    public void PlayBuildRoomSFX()
    {
        buildRoom.Play();
    }

    public void PlayBuildRoomCopmleteSFX()
    {
        buildRoomComplete.Play();
    }

    public void PlayExtendFloorSFX()
    {
        extendFloor.Play();
    }

    public void PlayUpgradeRoom01SFX()
    {
        upgradeRoom01.Play();
    }

    public void PlayUpgradeRoom02SFX()
    {
        upgradeRoom02.Play();
    }

    public void PlayUpgradeRoom03SFX()
    {
        upgradeRoom03.Play();
    }

    public void PlayLiftArriveSFX()
    {
        liftArrived.Play();
    }

    public void PlayOpenLiftDoorSFX()
    {
        openLiftDoor.Play();
    }

    public void PlayMilestoneAchievedSFX()
    {
        milestoneAchieved.Play();
    }

    public void PlayTapRoomSFX()
    {
        tapRoom.Play();
    }

    public void PlayNewspaperFlipSFX()
    {
        newspaperFlip.Play();
    }

    public void PlayMagicPoofSFX()
    {
        magicPoof.Play();
    }

    public void PlayMultiPullCompleteSFX()
    {
        multiPull.Play();
    }

    public void PlayStampSFX()
    {
        stamp.Play();
    }

    public void PlayOpenDoorSFX()
    {
        openDoor.Play();
    }

    public void PlayCloseDoorSFX()
    {
        closeDoor.Play();
    }

    public void PlaySelectGeneral01SFX()
    {
        selectGeneral01.Play();
    }

    public void PlayOpeningFlashSFX()
    {
        openingFlashSFX.Play();
    }

    public void PlayText01SFX()
    {
        text01.Play();
    }

    public void PlayCashRegisterSFX()
    {
        cashRegisterSFX.Play();
    }

    public void PlayText02SFX()
    {
        text02.Play();
    }

    public void PlayText03SFX()
    {
        text03.Play();
    }

    public void PlayDoorKnockSFX()
    {
        doorKnockSFX.Play();
    }

    public void PlayStaff2BonusSFX()
    {
        staff2BonusSFX.Play();
    }
    public void PlayBusArrivingSFX()
    {
        busArriving.Play();
    }

    /// <summary>
    /// loop keeps the engine repeating until StopBusEngineSFX fades it out and clears the flag
    /// again.
    /// </summary>
    public void PlayBusEngineSFX()
    {
        busEngine.Play();

        busEngine.loop = true;
    }

    /// <summary>
    /// Fades the engine out over about half a second instead of cutting it off, then restores its
    /// volume for the next play.
    /// </summary>
    public void StopBusEngineSFX()
    {
        StartCoroutine(FadeAudioSourceVolumeOff(busEngine));
    }

    public void PlayTaxiArrivingSFX()
    {
        taxiArriving.Play();
    }

    /// <summary>
    /// Like the bus engine, this repeats until StopTaxiEngineSFX fades it and turns looping off.
    /// </summary>
    public void PlayTaxiEngineSFX()
    {
        taxiEngine.loop = true;

        taxiEngine.Play();
    }

    public void PlayLiftReceivedSFX()
    {
        liftReceivedSFX.Play();
    }

    
    public void PlayReceptionEmptySFX()
    {
        receptionEmptySFX.Play();
    }

    public void StopTaxiEngineSFX()
    {
        StartCoroutine(FadeAudioSourceVolumeOff(taxiEngine));
    }

    /// <summary>
    /// Picks any index of birdsSFX. An empty array would make the indexing throw, because
    /// Random.Range(0, 0) returns 0.
    /// </summary>
    public void PlayBirdSFX()
    {
        int random = Random.Range(0, birdsSFX.Length);

        birdSFXPlayer.clip = birdsSFX[random];

        birdSFXPlayer.Play();
    }

    /// <summary>
    /// Same random pick as the bird clips, but for the walla sources. Update also calls this on its
    /// timer.
    /// </summary>
    public void PlayWallaSFX()
    {
        int random = Random.Range(0, wallaSFX.Length);

        wallaSFXPlayer.clip = wallaSFX[random];

        wallaSFXPlayer.Play();
    }

    public void PlayBlueprintAppearingSFX()
    {
        blueprintAppearingSFX.Play();
    }

    /// <summary>
    /// Lowers the volume by 0.05 ten times, 0.05 seconds apart, so the fade drops 0.5 in about half
    /// a second. For example, 0.8 fades to 0.3 and is then forced to 0. The loop flag is cleared
    /// before Stop, and the cached volume is written back so the next Play starts at the previous
    /// level.
    /// </summary>
    IEnumerator FadeAudioSourceVolumeOff(AudioSource newAudio)
    {   
        var volumeCache = newAudio.volume;

        for(float i = 0; i < 10; i++ )
        { 
            newAudio.volume -= .05f;

            yield return new WaitForSeconds(.05f);
        }

        newAudio.volume = 0f;

        newAudio.loop = false;
        
        newAudio.Stop();

        newAudio.volume = volumeCache;
    }

    public void PlayAccepQuestSFX()
    {
        PlaySoundEffect(acceptQuest);
    }

    public void PlayOpenRoomStatusMenuSFX()
    {
        PlaySoundEffect(openRoomStatus);
    }

    public void PlayCollectQuestItemSFX()
    {
        PlaySoundEffect(collectQuestItem);
    }

    public void PlayOpenStaffSelectionSFX()
    {
    }

    public void PlayCloseStaffSelectionSFX()
    {
    }

    public void PlayOpenQuestAcceptanceSFX()
    {
        PlaySoundEffect(openQuestAcceptance);
    }

    public void PlayDeclineQuestAcceptanceSFX()
    {
        PlaySoundEffect(declineQuestAcceptance);
    }

    public void PlayConfirmMenuSelectionSFX()
    {
        PlaySoundEffect(confirmMenuSelection);
    }

    public void PlayLiftButtonSFX()
    {
        PlaySoundEffect(liftButton);
    }

    public void PlayLikeOrRetweetSFX()
    {
        PlaySoundEffect(likeOrRetweet);
    }

    public void PlayBottomTabSFX()
    {
        PlaySoundEffect(bottomTab);
    }

    public void PlayItemSelectSFX()
    {
        PlaySoundEffect(itemSelect);
    }

    public void PlayOpenMailSFX()
    {
        PlaySoundEffect(openMail);
    }

    public void PlayCloseMailSFX()
    {
        PlaySoundEffect(closeMail);
    }

    public void PlayRoomInfoSFX()
    {
        PlaySoundEffect(roomInfo);
    }

    public void PlayStaffSortSFX()
    {
        PlaySoundEffect(staffSort);
    }

    public void PlayStaffAssignSFX()
    {
        PlaySoundEffect(staffAssign);
    }

    public void PlayStaffRemoveSFX()
    {
        PlaySoundEffect(staffRemove);
    }

    public void PlayTabSelectSFX()
    {
        PlaySoundEffect(tabSelect);
    }

    public void PlayStaffDismissSFX()
    {
        PlaySoundEffect(staffDismiss);
    }

    public void PlayStaffEmployedSFX()
    {
        PlaySoundEffect(staffEmployed);
    }

    public void PlayVehicleSelectSFX()
    {
        PlaySoundEffect(vehicleSelect);
    }

    public void PlayBuildButtonSFX()
    {
        PlaySoundEffect(buildButton);
    }

    public void PlayFeatureUnlockedSFX()
    {
        PlaySoundEffect(featureUnlocked);
    }

    public void PlayStaminaFullSFX()
    {
        PlaySoundEffect(staminaFull);
    }

    /// <summary>
    /// The int Random.Range(0, 2) returns 0 or 1, so blueprintSelectSFX must hold at least two
    /// clips.
    /// </summary>
    public void PlayBlueprintSelectSFX()
    {
        int random = Random.Range(0, 2);

        PlaySoundEffect(blueprintSelectSFX[random]);
    }


    /// <summary>
    /// Replaces whatever clip the shared source holds and restarts it. Two rapid calls therefore
    /// leave only the second clip audible.
    /// </summary>
    private void PlaySoundEffect(AudioClip SFXClip)
    {
        audioSource.clip = SFXClip;

        audioSource.Play();    
    }

    #endregion

    #region HOSPITAL SND LEVEL

    /// <summary>
    /// Counts staff whose floorNumber is not 999, then sets both ambient volumes for that count.
    /// </summary>
    public void ProcessAmbientSoundEffect()
    {
        int workingStaffCount = 0;

        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        for(int i =0; i < staffs.Count; i++)
        {
            if(staffs[i].floorNumber != 999)
            {
                workingStaffCount++;
            }
        }

        // From 0 to 6 staff, each extra worker moves 0.05 from air to hospital; for example, 3
        // staff gives 0.35 air and 0.15 hospital. The hospital level then holds at 0.3 while air
        // falls to 0.15, then 0.1 for 8 to 10 staff. Counts above 10 silence the air source
        // entirely.
        switch(workingStaffCount)
        {
            case 0:
                airAmbientSound.volume = 0.5f;
                hospitalAmbientSound.volume = 0f;
                break;
            case 1:
                airAmbientSound.volume = 0.45f;
                hospitalAmbientSound.volume = 0.05f;
                break;
            case 2:
                airAmbientSound.volume = 0.4f;
                hospitalAmbientSound.volume = 0.1f;
                break;
            case 3:
                airAmbientSound.volume = 0.35f;
                hospitalAmbientSound.volume = 0.15f;
                break;
            case 4:
                airAmbientSound.volume = 0.30f;
                hospitalAmbientSound.volume = 0.2f;
                break;
            case 5:
                airAmbientSound.volume = 0.25f;
                hospitalAmbientSound.volume = 0.25f;
                break;
            case 6:
                airAmbientSound.volume = 0.20f;
                hospitalAmbientSound.volume = 0.3f;
                break;
            case 7:
                airAmbientSound.volume = 0.15f;
                hospitalAmbientSound.volume = 0.3f;
                break;
            case 8:
                airAmbientSound.volume = 0.1f;
                hospitalAmbientSound.volume = 0.3f;
                break;
            case 9:
                airAmbientSound.volume = 0.1f;
                hospitalAmbientSound.volume = 0.3f;
                break;
            case 10:
                airAmbientSound.volume = 0.1f;
                hospitalAmbientSound.volume = 0.3f;
                break;
            default:
                airAmbientSound.volume = 0f;
                hospitalAmbientSound.volume = 0.3f;
                break;                                                                          
        }
    }

    #endregion

    #region BGM TRACKS

        /// <summary>
        /// Each chosen track plays twice before a switch: the first call plays it with the counter
        /// at 0, the second with it at 1, and the third sees 2. Tracing from [0, 1, 2] with chosen
        /// index 1: BGMTracks[1] plays twice, then index 1 is removed, leaving [0, 2]. Removal uses
        /// the stored index, and BGMTracks needs at least three clips.
        /// </summary>
        private IEnumerator PlayBGM()
        {   
            if(bgmPlayCounter == 2)
            {
                bgmTrackList.RemoveAt(bgmTrackChosen);

                // Once all three tracks have had their turn, the pool refills. The track that just
                // finished can then be picked again straight away.
                if(bgmTrackList.Count == 0)
                {
                    bgmTrackList.Add(0);
                    bgmTrackList.Add(1);
                    bgmTrackList.Add(2);
                }

                bgmTrackChosen = Random.Range(0, bgmTrackList.Count);

                bgmPlayCounter = 0;
            }

            BGMPlayer.clip = BGMTracks[bgmTrackList[bgmTrackChosen]];
            BGMPlayer.Play();
        
            // Waits for the clip's full length before counting the play. Changing BGMPlayer's
            // pitch or pausing it would not change this wait.
            yield return new WaitForSeconds(BGMPlayer.clip.length);

            bgmPlayCounter ++;
            
            // Starts a fresh coroutine instead of looping, and the current one then ends. The
            // counter and pool live in fields, so they carry over to the new run.
            StartCoroutine(PlayBGM());
        }

     #endregion

    /// <summary>
    /// Sets the listed one-shot sources to the raw SFX value. The background group, including the
    /// three upgrade sources, is handled by SetBGSFXVolume at the end, which writes scaled levels
    /// instead.
    /// </summary>
    public void AdjustSFXVolume(float sfxVolume)
    {
        audioSource.volume = sfxVolume;

        completeQuest.volume = sfxVolume;

        selectMenu.volume = sfxVolume;

        cancelMenu.volume = sfxVolume;

        destroyRoom.volume = sfxVolume;

        upgradeRoom.volume = sfxVolume;

        questPop.volume = sfxVolume;

        buildRoom.volume = sfxVolume;

        buildRoomComplete.volume = sfxVolume;

        extendFloor.volume = sfxVolume;

        liftArrived.volume = sfxVolume;

        liftMoving.volume = sfxVolume;

        openLiftDoor.volume = sfxVolume;

        milestoneAchieved.volume = sfxVolume;
        
        tapRoom.volume = sfxVolume;

        newspaperFlip.volume = sfxVolume;

        magicPoof.volume = sfxVolume;

        stamp.volume = sfxVolume;

        openDoor.volume = sfxVolume;

        closeDoor.volume = sfxVolume;

        selectGeneral01.volume = sfxVolume;
        blueprintAppearingSFX.volume = sfxVolume;

        openingFlashSFX.volume = sfxVolume;

        doorKnockSFX.volume = sfxVolume;

        multiPull.volume = sfxVolume;

        staff2BonusSFX.volume = sfxVolume;

        liftReceivedSFX.volume = sfxVolume;

        cashRegisterSFX.volume = sfxVolume;

        receptionEmptySFX.volume = sfxVolume;

        // Must run last among these steps, because any source set both here and there takes the
        // scaled value.
        SetBGSFXVolume(sfxVolume);
    }

    /// <summary>
    /// Both branches leave BGMPlayer.volume equal to bgmVolume.
    /// </summary>
    public void AdjustBGMVolume(float bgmVolume)
    {
        if (bgmVolume != 0)
        {
            BGMPlayer.volume = bgmVolume;
        }
        else if (bgmVolume == 0)
        {
            BGMPlayer.volume = 0f;
        }
    }

    /// <summary>
    /// Applies the volumes saved in playerData. It is called once from Start, after audioSource has
    /// been fetched.
    /// </summary>
    private void UpdateSoundVolume()
    {
        AdjustSFXVolume(saveLoadData.playerData.sfxVolume);

        AdjustBGMVolume(saveLoadData.playerData.bgmVolume);
    }
}
