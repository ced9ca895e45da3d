/*
 * Runs a feed of short posts shown in a fixed set of slot objects under bookSlotPanel, and
 * switches between the stats, feed and perks canvases. A coroutine started in Start fills every
 * slot with a random patient or staff post right away, then again after each 300-second wait, for
 * 12 rounds in all. The post data lives in hoomanComments, one entry per slot in slot order.
 * InsertDataToElepherPosts copies an entry into its slot's child objects by fixed child index.
 * Like and retweet clicks change both the slot labels and the matching entry, so a later redraw
 * from the list keeps those counts and states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Diagnostics;
using TMPro;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Stopwatch = System.Diagnostics.Stopwatch;
using Input = UnityEngine.Input;
using LitJson;

/// <summary>
/// Every method here reaches a slot's parts by child index, so each slot under bookSlotPanel must
/// keep this order: 0 is the avatar background Image, with the avatar Image as its own first child;
/// 1 is the name line; 2 is the post text; 3 is the retweet count; 4 is the like count; 5 is the
/// retweet button Image; 6 is the like button Image. The clickable Buttons sit on the first child
/// of 5 and 6.
/// </summary>
public class MiniBookControlHandler : MonoBehaviour
{
    [SerializeField]
    StaffSaveLoadData staffSaveLoadData;

    /// <summary>
    /// Asked for the bottom menu state before each generation round; a round is skipped while it
    /// reports the Stats state.
    /// </summary>
    [SerializeField]
    OverallMenuControlHandler overallMenuControlHandler;

    /// <summary>
    /// Root of the feed tab. After any of the three Open...CanvasButton methods, exactly one of
    /// this object, hospitalStatsCanvas and perksCanvas is active.
    /// </summary>
    [SerializeField]
    GameObject minibookHolder;

    [SerializeField]
    GameObject hospitalStatsCanvas;

    [SerializeField]
    GameObject perksCanvas;

    /// <summary>
    /// Scroll view around the slots. Setting verticalNormalizedPosition to 1 moves it to the top of
    /// its content.
    /// </summary>
    [SerializeField]
    ScrollRect minibookScrollRect;

    /// <summary>
    /// Parent whose direct children are the post slots. Its child count sets how many posts each
    /// round makes, and it must equal hoomanComments.Count whenever AddNewPost or a click handler
    /// indexes the list.
    /// </summary>
    [SerializeField]
    GameObject bookSlotPanel;

    /// <summary>
    /// Dialog for writing the chief's post; it is shown by OpenNewPostCanvasButton and hidden again
    /// on cancel or post.
    /// </summary>
    [SerializeField]
    GameObject newPostCanvas;

    /// <summary>
    /// Holds the TMP_InputField whose text is cleared after a post or a cancel, so the dialog
    /// always reopens empty.
    /// </summary>
    [SerializeField]
    GameObject commentInputField;

    /// <summary>
    /// Text object whose displayed string becomes the body of the player's post in
    /// PostNewCommentButton.
    /// </summary>
    [SerializeField]
    GameObject inputFieldText;

    [SerializeField]
    SoundManager soundManager;

    [SerializeField]
    PopupCanvasManager popupCanvasManager;

    /// <summary>
    /// Source of patientSOCache for patient avatars, and of allSoCache for staff names and their
    /// avatars.
    /// </summary>
    [SerializeField]
    SOCacheLoader soCacheLoader;

    /// <summary>
    /// The click handlers tell a pressed button from an unpressed one only by sprite asset name.
    /// For toggling to work, these four sprites must be named LikeButton, LikeButtonPressed,
    /// RetweetButton and RetweetButtonPressed.
    /// </summary>
    [SerializeField]
    private Sprite likeButtonSprite;

    [SerializeField]
    private Sprite likeButtonPressedSprite;

    [SerializeField]
    private Sprite retweetButtonSprite;

    [SerializeField]
    private Sprite retweetButtonPressedSprite;
    
    /// <summary>
    /// Avatar given to every post the player writes through AddNewPost.
    /// </summary>
    [SerializeField]
    private Sprite miniHospitalThumbnailSprite;
    

    /// <summary>
    /// Filled in slot order by InitializeLikeButtons, so index i holds the like Button object of
    /// slot i. Each object is renamed to its index.
    /// </summary>
    public List<GameObject> likeButtonSlots = new List<GameObject>();
    /// <summary>
    /// Filled in slot order by InitializeRetweetButtons; index i holds the retweet Button object of
    /// slot i.
    /// </summary>
    public List<GameObject> retweetButtonSlots = new List<GameObject>();

    /// <summary>
    /// One entry per slot, with list index equal to slot index. It is null until the first
    /// ProcessMinibookPostGeneration call. Each later call replaces it with a fresh list, which
    /// drops all earlier like and retweet state.
    /// </summary>
    List<TwitterHooman> hoomanComments;

    /// <summary>
    /// Listeners are wired before any post exists. StartCoroutine runs the coroutine up to its
    /// first yield at once, so the first round of posts is built during this call.
    /// </summary>
    void Start()
    {
        InitializeLikeButtons();
        InitializeRetweetButtons();
        // Only this one coroutine generates posts; once its 12 rounds end, the feed changes only
        // through player posts and clicks.
        StartCoroutine(GenerateMinibookPost());
    }

    /// <summary>
    /// Runs 12 rounds: one at once, then one after each 300-second wait. The last round comes 55
    /// minutes after Start, and the coroutine ends 5 minutes after that. A later round that lands
    /// while the bottom menu reports Stats is skipped, not postponed, so the feed keeps its old posts
    /// for another 5 minutes; the first round always builds the feed.
    /// </summary>
    IEnumerator GenerateMinibookPost() 
    {
        for (int i = 0; i < 12; i++)
        {
            if (hoomanComments == null || overallMenuControlHandler.GetBottomMenuState() != BottomMenuState.Stats)
            {
                // Each round rebuilds every slot from scratch instead of adding one post to the
                // list.
                ProcessMinibookPostGeneration();
            }
            // WaitForSeconds counts scaled game time, so setting Time.timeScale to 0 also holds
            // back the next round.
            yield return new WaitForSeconds(300); //5 minutes
        }
    }

    /// <summary>
    /// For each slot, finds the Button on the first child of the slot's child 6 and hooks it to
    /// LikeTaskOnClick with that slot's index. It appends to likeButtonSlots and then indexes the
    /// list by i, so it relies on the list being empty when the loop starts.
    /// </summary>
    public void InitializeLikeButtons() 
    {
        for (int i = 0; i < bookSlotPanel.transform.childCount; i++)
        {
            // Child 6 is the like button area; its Image carries the pressed or unpressed sprite,
            // while its first child carries the Button.
            Transform likeButtonArea = bookSlotPanel.transform.GetChild(i).transform.GetChild(6);
            GameObject likeButton = likeButtonArea.transform.GetChild(0).gameObject;
            likeButtonSlots.Add(likeButton);
            // Copies the loop counter so that each lambda captures its own value. Capturing i
            // directly would hand every listener the shared variable, which holds the child count
            // after the loop ends.
            int tempi = i;
            likeButtonSlots[i].GetComponent<Button>().onClick.AddListener(() => LikeTaskOnClick(tempi));
            likeButtonSlots[i].name = i.ToString();
        }
    }

    /// <summary>
    /// Toggles the like on slot i. It reads the current count from the slot's like label and
    /// decides the direction from the name of the sprite on child 6. It then updates the label, the
    /// matching hoomanComments entry and the sprite together. Example: label 42 with the LikeButton
    /// sprite becomes 43, isLiked becomes true and the pressed sprite is shown; a second click
    /// returns it to 42. If the sprite name matches neither name, only the sound plays.
    /// </summary>
    void LikeTaskOnClick(int i)
    {
        // The sound plays before any checks, so it is heard even when nothing changes.
        soundManager.PlayLikeOrRetweetSFX();
        Transform likeNumTransform = bookSlotPanel.transform.GetChild(i).transform.GetChild(4);
        // int.Parse throws unless the label holds a plain integer; InsertDataToElepherPosts only
        // writes integer counts there.
        int likeNum = int.Parse(likeNumTransform.GetComponent<TextMeshProUGUI>().text);
        
        // The sprite is read from child 6 itself, not from the child that carries the Button.
        // Child 6 is where InsertDataToElepherPosts and ProcessMinibookPostGeneration set it.
        Transform buttonTransform = bookSlotPanel.transform.GetChild(i).transform.GetChild(6);

        if (buttonTransform.GetComponent<Image>().sprite.name == "LikeButtonPressed")
        {
            // Assumes hoomanComments already holds an entry for slot i; only
            // ProcessMinibookPostGeneration fills the list.
            hoomanComments[i].isLiked = false;
            likeNum -= 1;
            hoomanComments[i].likeNumbers -= 1;
            likeNumTransform.GetComponent<TextMeshProUGUI>().text = (likeNum).ToString();

            // Swapping the sprite is what records the new state, because the next click reads this
            // sprite's name to choose its direction.
            buttonTransform.GetComponent<Image>().sprite = likeButtonSprite;

        }
        else if (buttonTransform.GetComponent<Image>().sprite.name == "LikeButton")
        {
            hoomanComments[i].isLiked = true;
            likeNum += 1;
            hoomanComments[i].likeNumbers += 1;
            likeNumTransform.GetComponent<TextMeshProUGUI>().text = (likeNum).ToString();

            buttonTransform.GetComponent<Image>().sprite = likeButtonPressedSprite;

        }

    }
    
    /// <summary>
    /// Does the same wiring as InitializeLikeButtons for the retweet Button under child 5. It
    /// relies in the same way on retweetButtonSlots being empty when the loop starts.
    /// </summary>
    public void InitializeRetweetButtons() 
    {
        for (int i = 0; i < bookSlotPanel.transform.childCount; i++)
        {
            Transform retweetButtonArea = bookSlotPanel.transform.GetChild(i).transform.GetChild(5);
            GameObject retweetButton = retweetButtonArea.transform.GetChild(0).gameObject;
            retweetButtonSlots.Add(retweetButton);
            int tempi = i;
            retweetButtonSlots[i].GetComponent<Button>().onClick.AddListener(() => RetweetTaskOnClick(tempi));
            retweetButtonSlots[i].name = i.ToString();
        }
    }

    /// <summary>
    /// Mirrors LikeTaskOnClick for retweets. The count comes from child 3 and the state from the
    /// sprite name on child 5. Label and entry each move by one together, so a later redraw shows
    /// the same number; for example 7 becomes 8 on the first click and 7 again on the second.
    /// </summary>
    void RetweetTaskOnClick(int i)
    {
        soundManager.PlayLikeOrRetweetSFX();
        Transform retweetNumTransform = bookSlotPanel.transform.GetChild(i).transform.GetChild(3);
        int retweetNum = int.Parse(retweetNumTransform.GetComponent<TextMeshProUGUI>().text);
        
        Transform buttonTransform = bookSlotPanel.transform.GetChild(i).transform.GetChild(5);

        // The sprite on child 5 is set by InsertDataToElepherPosts from isRetweeted, so after a
        // redraw this test reads the entry's stored state.
        if (buttonTransform.GetComponent<Image>().sprite.name == "RetweetButtonPressed")
        {
            hoomanComments[i].isRetweeted = false;
            retweetNum -=1;
            hoomanComments[i].retweetNumbers -= 1;
            retweetNumTransform.GetComponent<TextMeshProUGUI>().text = (retweetNum).ToString();

            buttonTransform.GetComponent<Image>().sprite = retweetButtonSprite;
        }
        else if (buttonTransform.GetComponent<Image>().sprite.name == "RetweetButton")
        {
            // The entry is changed along with the label, so the retweet survives when AddNewPost
            // redraws the slots.
            hoomanComments[i].isRetweeted = true;
            retweetNum += 1;
            hoomanComments[i].retweetNumbers += 1;
            retweetNumTransform.GetComponent<TextMeshProUGUI>().text = (retweetNum).ToString();

            buttonTransform.GetComponent<Image>().sprite = retweetButtonPressedSprite;
        }

    }

    /// <summary>
    /// Picks a uniform index in [0, Length), because the int overload of Random.Range leaves out
    /// its upper bound. With an empty patientSOCache the index is 0 and the array access throws.
    /// </summary>
    Sprite GetRandomPatientSprite()
    {
        int r = Random.Range(0, soCacheLoader.patientSOCache.Length);

        return soCacheLoader.patientSOCache[r].sprite;

    }
    /// <summary>
    /// Rebuilds the whole feed. It makes a new entry per slot, draws it at once, and then shows
    /// every like button unpressed. Because hoomanComments is replaced, likes and retweets from the
    /// previous round are not carried over. The new entries are drawn with counts of zero, which
    /// InsertDataToElepherPosts replaces with random ones.
    /// </summary>
    public void ProcessMinibookPostGeneration()
    {
        hoomanComments = new List<TwitterHooman>();
        for (int i = 0; i < bookSlotPanel.transform.childCount; i++)
        {
            // r runs from 0 to 99, so r >= 60 makes a patient post 40% of the time and a staff
            // post 60%. For example, r = 73 gives a patient post and r = 12 a staff post.
            int r = Random.Range(0, 100);

            TwitterHooman hooman = new TwitterHooman();


            if (r >= 60)
            {
                // Patient posts take a first name and an avatar from separate random picks, so the
                // name and the picture are not tied to each other.
                hooman.name = GetRandomName();
                hooman.nickName = GetRandomNickName();
                hooman.sprite = GetRandomPatientSprite();
                hooman.comment = GetRandomComment();
            }
            else
            {
                // Staff posts pick a name first and then look up the avatar by that name, so the
                // picture comes from a staff entry carrying that name.
                hooman.name = GetRandomNameForStaff();
                hooman.nickName = GetRandomNickName();
                hooman.sprite = GetStaffSprite(hooman.name);
                hooman.comment = GetRandomCommentForStaff();
            }

            // The entry is added before it is drawn, which keeps list index equal to slot index i.
            hoomanComments.Add(hooman);
            // Drawing fills in random counts on the same entry object the list holds, so the
            // stored entry and the labels agree.
            InsertDataToElepherPosts(i, hooman);
        }

        // InsertDataToElepherPosts has already set these sprites from isLiked. This pass sets the
        // unpressed like sprite on every slot once more, and leaves the retweet sprites as drawn.
        for (int i = 0; i < bookSlotPanel.transform.childCount; i++)
        {
            bookSlotPanel.transform.GetChild(i).transform.GetChild(6).GetComponent<Image>().sprite = likeButtonSprite;
        }

    }

    /// <summary>
    /// Returns one of five fixed tints for the avatar background. The three-argument Color
    /// constructor sets alpha to 1, so all five are opaque. The list is rebuilt on each call, and
    /// each tint has a 1 in 5 chance.
    /// </summary>
    Color GetRandomColor()
    {
        List<Color> colors = new List<Color> { new Color(1f, 0.89f, 0.714f, 1f), new Color(0.87f, 0.82f, 0.57f, 1f), new Color(0.925f, 0.65f, 0.706f),  new Color(0.815f, 0.97f, 1f),  new Color(0.77f, 0.655f, 0.655f)};
        int r = Random.Range(0, colors.Count);
        return colors[r];
    }

    /// <summary>
    /// Returns a uniformly chosen handle, shown after the @ in a post's name line. Both patient and
    /// staff posts use it, so the same handle can appear in several slots of one round.
    /// </summary>
    string GetRandomNickName()
    {
        List<string> names = new List<string>{"3D Waffle",
                                                "Hightower",
                                                "Papa Smurf",
                                                "57 Pixels",
                                                "Hog Butcher",
                                                "Pepper Legs",
                                                "101",
                                                "Houston",
                                                "Pinball Wizard",
                                                "Accidental Genius",
                                                "Hyper",
                                                "Telalith",
                                                "Praeweth",
                                                "Glauhan",
                                                "Aalin",
                                                "Umelik",
                                                "Adwigolla",
                                                "Gelakon",
                                                "Dilawien",
                                                "Biraw",
                                                "Gwiweth",
                                                "Waech",
                                                "Grauwia",
                                                "Saerin",
                                                "Faowien",
                                                "Crigord",
                                                "Dralidia",
                                                "Oligodric",
                                                "Sevieviel",
                                                "Cadayhan",
                                                "Umelia",
                                                "Umeatlan",
                                                "Preramwen",
                                                "Gligow3",
                                                "Traniel1",
                                                "Adwabaen2",
                                                "Cadendalle33",
                                                "Aselaf",
                                                "Qesa",
                                                "Eroredric",
                                                "Areima",
                                                "Ariacan",
                                                "Hiella5",
                                                "Hailawyn",
                                                "Legaliviel1",
                                                "Zorerd",
                                                "Gasien",
                                                "Legalegord32",
                                                "Aceliweth",
                                                "Cloud",
                                                "Sephiroth",
                                                "Squall",
                                                "Zell",
                                                "Selphie",
                                                "Rinoa",
                                                "Firion",
                                                "WarriorOfLight",
                                                "Zidane",
                                                "Bahamut25",
                                                "Ifrit",
                                                "Kedohand",
                                                "Link",
                                                "Kediaclya02",
                                                "Asohaloth91",
                                                "CaitSith",
                                                "Papalymo69",
                                                "Y'shtola",
                                                "Trigoswen23",
                                                "Laguna",
                                                "Layle",
                                                "Oberic",
                                                "Primrose24",
                                                "Therion",
                                                "Rhilald89",
                                                "Astidda20",
                                                "Baal24",
                                                "Mephisto12",
                                                "Andariel25",
                                                "Durield92",
                                                "Sugoi32",
                                                "Rakanoth123",
                                                "Lilisette31",
                                                "Belial",
                                                "Tyrael85",
                                                "Ninichi",
                                                "Bartz",
                                                "Panda55",
                                                "Lich80",
                                                "Alien20",
                                                "Maya82",
                                                "Peter1096",
                                                "Natalie663",
                                                "Jodie88",
                                                "Andrew86",
                                                "Valerie223",};
        int r = Random.Range(0, names.Count);
        return names[r];
    }

    /// <summary>
    /// Shows the feed in place of the stats canvas and scrolls it to the top. Unlike
    /// OpenMinibookCanvasButton, it plays no sound and leaves perksCanvas as it is.
    /// </summary>
    public void OnMinibookEnable()
    {
        minibookHolder.SetActive(true);
        hospitalStatsCanvas.SetActive(false);

        // In a ScrollRect, a vertical normalized position of 1 is the top of the content and 0 the
        // bottom.
        minibookScrollRect.verticalNormalizedPosition = 1;

    }

    /// <summary>
    /// Uniform pick from a fixed list of first names for patient posts. Each call is independent,
    /// so two slots in one round can show the same name.
    /// </summary>
    string GetRandomName()
    {
        List<string> names = new List<string> { "Olivia",
                                            "Ruby",
                                            "Emily",
                                            "Grace",
                                            "Jessica",
                                            "Chloe",
                                            "Sophie",
                                            "Lily",
                                            "Amelia",
                                            "Evie",
                                            "Mia",
                                            "Avery",
                                            "Bailey",
                                            "Bay",
                                            "Blaine",
                                            "Blake",
                                            "Bobbie",
                                            "Brett",
                                            "Brook",
                                            "Brooklyn",
                                            "Caelan",
                                            "Cameron",
                                            "Campbell",
                                            "Carroll",
                                            "Carson",
                                            "Casey",
                                            "Charlie",
                                            "Chris",
                                            "Roan",
                                            "Rory",
                                            "Rowan",
                                            "Rudy",
                                            "Ryan",
                                            "Sage",
                                            "Sam",
                                            "Sawyer",
                                            "Shawn",
                                            "Sean",
                                            "Val",
                                            "Tatum",
                                            "Sydney",
                                            "Julian",
                                            "Jules",
                                            "Jordan",
                                            "Kelly",
                                            "Lake",
                                            "Lincoln",
                                            "Lou",
                                            "Mackenzie",
                                            "Mason",
                                            "Max",
                                            "Maxwell",
                                            "Monroe",
                                            "Morgan",
                                            "Peyton",
                                            "Phoenix",
                                            "Quinn",
                                            "Audrina",
                                            "Azariah",
                                            "Cadence",
                                            "Bryleigh",
                                            "Charlize",
                                            "Cora",
                                            "Cordelia",
                    };
        int r = Random.Range(0, names.Count);
        return names[r];
    }

    /// <summary>
    /// Uniform pick from the fixed patient post texts, placed unchanged in the slot's post label. A
    /// text listed more than once is picked that many times as often.
    /// </summary>
    string GetRandomComment()
    {
        List<string> comment = new List<string>{"This hospital is so dirty! #dirt #notenoughjanitors",
                                               "I wonder if there is a Waiting Room where I can hang out and wait. #bored",
                                               "Am in the hospital to see Dr. Greg today, I wonder if he's working! #favouritedoctor",
                                               "I heard the muffins in the Coffee Shop are amazing! #cannotwait #muffinlover ",
                                               "The lift doors aren't as fancy as the other hospitals I've visited! #disappointed ",
                                               "There is always no one working in the Pharmacy. #tired",
                                               "I love this hospital, it's got all the clinics I ever need! #lovethis",
                                               "Going to grab a novel from the Book Shop before I meet you @Lover",
                                               "In Mini Hospital today to send mother for a breast scan @Sister @Brother",
                                               "I've heard rumours about the amazing roofs! #isitreal #wonderfulroofs",
                                               "Loving the hot food in the cafeteria <3 #lovespaghetti",
                                               "Thanks everyone for the retweets earlier. I love you guys!",
                                               "Need more likes for my posts :( No one ever likes anything",
                                               "The babies in the Nursery are so tiny #teeny <3",
                                               "Hope the doctor manages to fix my leg :( #sad #injured",
                                               "Met with an accident today. Don't worry all, I'm okay.",
                                               "Waiting for my CT-Scan…..",
                                               "Gosh my red eye just wouldn't disappear! #hospitalvisitday",
                                               "The doctors left their car keys in the clinic again -.-\u00A0",
                                               "Need more muffinssssssssss",
                                               "Dr. @Shirley is the most famous doctor in town! Can't wait to see her.",
                                               "You're one of a kind, @MyLover, Happy Birthday!",
                                               "Watching the stars from the roof #beautiful #world",
                                               "@MiniHospital Found someone's ROLEX in one of the rooms and returned it to Lost & Found. #rewardplease :p",
                                               "If you have any interesting roofs to show us, post it on #social #media! Let's have a look!",
                                               "This terrible headache of mine just wouldn't go away. #doctorpleasehealme",
                                               "I have GOT to get another pair of spectacles! #needtosee",
                                               "The frozen food in the Convenience Store is SO reasonably priced, need to get more before they change the price!",
                                               "I love Mini Hospital! #loveeeeeeeeee",
                                               "Gordon makes the best cafe lattes! Hope he's working today. #coffeeloversunite",
                                               "Feeling a little nervous about the operation today. Thank god @Mum and @Dad are with me.",
                                               "Retweet if you love your parents! #love #retweet",
                                               "Someone broke into my car! NEED TO FIND OUT WHO. #angry #upset",
                                               "Hey guys, today I am about to donate my kidney to my @BestFriend who desperately needs it. #wishmeluck",
                                               "My tummy hurts so bad. Should I self medicate or see a doctor? #decisions",
                                               "Wish I had the guts to tell her I am in love with her... #lonelyboy",
                                               "Wish I had the courage to tell him I have the hots for him... #lonelygirl",
                                               "Need the toilet real bad or the janitor's going to have to clean up after me! :( #ugh",
                                               "Gotta admit, I ate one too many candies! #greedy",
                                               "Getting something from the Gift Shop, want anything? @Son @Daughter",
                                               "Guys, here's a secret: I used too much tissue and clogged the toilet! #itwasntme",
                                               "Someone clogged the toilet bowl... Again. #ownup",
                                               "We need more #janitors in the hospital <3 #janitorlove",
                                               "Due for my health screening today. Fingers crossed all goes well. #prayforme",
                                               "Weather's lovely today, might go for a run after work!",
                                               "OMG. Dr. Dentist is going to extract 4 tooth's of mine! Totally regret eating ALL those sweets. #rugrats #regrets",
                                               "Happy Nurses Day! @Allnurses #weloveyou",
                                               "Happy Doctors Day @Alldoctors #weloveyou",
                                               "Hope the doctor sees me quickly, don't want to miss my flight back home! #MiniAirlines #waitforme",
                                               "Still haven't received the Chest X-Ray... @Radiologist Any updates? #needitnow",
                                               "Finally cured of my disease! I love Mini Hospital. <3 <3 <3 #LOVE",
                                               "The price of the toilet rolls are SO cheap compared to other places. Not to mention they are 3-ply!",
                                               "Great, spilled a cup of coffee all over my brand new white shirt. What a day! :'( #urgh",
                                               "Unruly visitors down in the Reception. @SecurityGuards Need help, thanks.",
                                               "What a long day. Almost forgot my rinder date tonight! #datenight #ready",
                                               "Just got mugged outside Mini Hospital. Where are the security guards? :( #scared",
                                               "What a long day. Almost forgot my rinder date tonight! #datenight #ready",
                                               "Doooooooooooooooood, hot girl on level 6! <3",
                                               "@Mygirls HOLY SMOKES, cute guy alert on level 4! #thatonesmine",
                                               "Dang, you gotta get her number! #manup",
                                               "I heard the babies got mixed up in the Nursery long ago. Probably cos the CEO did not assign enough staff!",
                                               "Secret: Hanging out in the clinic today because there's a black-out at home. #electricity",
                                               "Hey everyone, I am running for mayor. Need your help with retweets and more likes! #MiniMayor #City",
                                               "Eew, I just saw a boy eating his own mucus! #urgh #disgusting",
                                               "@Mum Waiting for you to finish work.Take your time!See you in a bit #loveyou",
                                               "I need to find a way to quit smoking. Have had enough of the coughing. #sad #addiction",
                                               "I am 100-days smoke-free. Proud of myself #proud #smokefree #antismoking",
                                               "The robot assistants don't even need electricity or batteries! I am in absolute awe.",
                                               "As of today, I am 365-days drug-free. :) Retweet to show some support! #drugfree",
                                               "Mate, so proud of you for achieving it. @Luke251",
                                               "Retweet if you love your family! <3 #minilog",
                                               "@Leon Let's go to the heritage building and take some photos!",
                                               "Need a glass of apple juice tonight. It's been a hectic day! #rawr",
                                               "My pet squirrel ate all my almonds @Uncle #helpme",
                                               "Did you know giraffes are slowly becoming endangered? #sad #tears",
                                               "Can't stop listening to #MiniRockband, they topped the charts - AGAIN!",
                                               "Music - I can't live without it! @Djmini",
                                               "I love the playlist in the Waiting Room! @CEO thank you!",
                                               "All you need is love <3 @MyLove Thanks for being in my life sweetie",
                                               "Patients building up in A&E, need more hands @allstaff",
                                               "OMG I forgot to renew the library book I borrowed! #urrggghhh",};
        // Random.Range leaves out comment.Count, so every index from 0 to Count - 1 can come up.
        int r = Random.Range(0, comment.Count);
        return comment[r];
    }

    /// <summary>
    /// Works the same as GetRandomComment, but for staff posts; some texts appear in both lists, so
    /// patients and staff can post the same line.
    /// </summary>
    string GetRandomCommentForStaff()
    {
        List<string> comment = new List<string>{"@David Want to meet in the Break Room for lunch?",
                                                "@Vicky I think you left your umbrella in the Nurses Station! #missingitems ",
                                                "@Eric @Silas @Betty Don't forget we have the Surgical Convention today! #seeyouthere ",
                                                "I need a break in the Doctor's Lounge #whereisit",
                                                "I wish I had the stamina of the robot assistants :O",
                                                "What!! Apparently there is a pool table in the Ultimate Break Room! #need",
                                                "The construction workers up there work 24/7! Amazing. #inawe",
                                                "@Veronica Don't worry, I remembered!",
                                                "Whoa, I admire your stamina @John!",
                                                "Need to head to the Training Room for more stamina!",
                                                "@Patrick Meet you in the Janitor's Room?",
                                                "Just published a #research paper! You can read it on pixelmedicalresearch.com #firstpaper #published #finally",
                                                "Of all days my car had to break down today :( Going to be so late for first day of work #omgthisisterrible",
                                                "I cannot wait to go home and play some video games with @Sally, it's been a long day! #videogamesftw",
                                                "I have heard that the Doctor's Lounge replenishes stamina so much faster! Gotta get me one of those. #need",
                                                "I wonder who keeps tracks of the hospital accounts? #where #is #the #accounting #room",
                                                "@Johnson @Gordon Have you seen the different types of escalators?? They look a-mazing!!",
                                                "How was your training session in the Library? What did you learn? @Riley #yourethebest",
                                                "@MarketingAgent There aren't many VIPs walking around... 1 or 2 marketing boosters would help with our fame.",
                                                "@Jeff, new case in OT 1. Come quick.",
                                                "I'm on my way, see you in a bit @Melissa @Dawson @Christina",
                                                "Something is really wrong with Twinkle, she's not eating. Here to see the Vet. #ilovemydog #mypuppy #dogs #love",
                                                "The patient did not make it on the OT table... We did not have enough surgeons there. #pleasehelp",
                                                "Wish I could have 3 stars like the others. Definitely need to work harder!",
                                                "I have always wanted to be a plastic surgeon. Don't know how I ended up in Paediatrics! #confused",
                                                "Left the documents in my car down in the basement! Will be late for that conference. #pleasewait",
                                                "Dude, have you seen?? The VIPs pay double! $$$$$ #chaching!",
                                                "Someone broke into my car! NEED TO FIND OUT WHO. #angry #upset",
                                                "Too many patients, not enough time! #doctorrant",
                                                "So hungry. Meet in the Bakery? @Charlotte",
                                                "@Aubriel I think I saw your spectacles lying around in one of the rooms!",
                                                "Happy anniversary @Greg and @Quinn <3 #lotsoflove",
                                                "Holy crap! The ultimate break room replenishes stamina SO QUICKLY #tryitout !!!",
                                                "Hate to say this but I don't think I work well with @Derrick Great guy but we just don't click!",
                                                "Ugh, some rooms aren't maintained. They are not performing at their optimum. #needtoworkharder",
                                                "Lots of lovely staff in this hospital! Btw, where is the Ultimate Break Room? #hmm",
                                                "Bright and early at work today. Let's gooooo!",
                                                "Need the toilet real bad or the janitor's going to have to clean up after me! :( #ugh",
                                                "Gotta admit, I ate one too many candies! #greedy",
                                                "Don't forget to sanitise your hands after each patient @AllStaff #clealiness",
                                                "Keep the germs away! Wear a mask if you are ill. #doctoradvice",
                                                "This reminds of medical school all over again! #exams #all #the #time",
                                                "Guys, here's a secret: I used too much tissue and clogged the toilet! #itwasntme",
                                                "Someone clogged the toilet bowl... Again. #ownup",
                                                "We need more #janitors in the hospital <3 #janitorlove",
                                                "Weather's lovely today, might go for a run after work!",
                                                "It's so tiring being on-call... I am so exhausted. On the bright side, I can't wait for the weekend - going to the beach with @Vicky!",
                                                "Happy Nurses Day! @Allnurses #weloveyou",
                                                "Happy Doctors Day @Alldoctors #weloveyou",
                                                "Uh, not quite prepared for my exam today... #prayforme",
                                                "@Janitors We have a last minute conference in the Meeting Room later at 14:00, please try to make it!",
                                                "@Radiologist We need Patient 187's Chest X-Ray as soon as possible, whenever you have the time. #urgent",
                                                "@Jason @Allsecurityguards We have a missing patient who has not paid his hospital bills, please locate him #urgent",
                                                "@ConstructionWorker Hi, I need a hand building the next room on the top floor. Is anyone free?",
                                                "Ordering pizza for lunch, who wants a slice? @Allhospitalstaff",
                                                "Thanks for the pizza but why no pineapples?? @CEO",
                                                "@Surgeons @Nurses The transplant surgery is about the begin. Can we have both the patients prepped? #thankyou",
                                                "Still haven't received the Chest X-Ray... @Radiologist Any updates? #needitnow",
                                                "The most satisfying thing is helping patients. #ilovemyjob",
                                                "Ordering a beef spaghetti, want one? @Betty",
                                                "Great, spilled a cup of coffee all over my brand new white shirt. What a day! :'( #urgh",
                                                "@Students Cardiology class begins at 0900 sharp. Be there or be square.",
                                                "Unruly visitors down in the Reception. @SecurityGuards Need help, thanks.",
                                                "We dealt with the unruly visitors. #handled",
                                                "Congratulations to the happy couple <3 @Jake @Ben",
                                                "Finally published after 3 long years! 'Overcoming Diseases' by Dr. Tae: thelancetpixelpapers.com",
                                                "Dr. @Shiloh I need the lab results of Patient 847. #emergency",
                                                "Blood work done for Patient 209, please collect it from the medical clinic when you have the time @Walter",
                                                "@Phillip Basketball later mate? I'll be in Court C at 8pm if you'd like to join!",
                                                "Dude let's catch the MiniUnited vs MiniSea match tonight in the Doctor's Lounge. Your team's going down! :p",
                                                "What a long day. Almost forgot my rinder date tonight! #datenight #ready",
                                                "Doooooooooooooooood, hot girl on level 6! <3",
                                                "@Mygirls HOLY SMOKES, cute guy alert on level 4! #thatonesmine",
                                                "Dang, you gotta get her number! #manup",
                                                "Need to go home to feed my horse... but work never ends. #longhours",
                                                "Secret: Hanging out in the clinic today because there's a black-out at home. #electricity",
                                                "Hey everyone, I am running for mayor. Need your help with retweets and more likes! #MiniMayor #City",
                                                "I heard the previous accountant tried to steal some funds - they sacked her right away! Retweet to say no to cheating!",
                                                "Gotta send the kids to school! Will be late, please tell the patients to wait a moment. @Betty",
                                                "Dr. @Akito, you've got a gift from a patient! #gift #parcel",
                                                "Eew, I just saw a boy eating his own mucus! #urgh #disgusting",
                                                "I need to find a way to quit smoking. Have had enough of the coughing. #sad #addiction",
                                                "I am 100-days smoke-free. Proud of myself #proud #smokefree #antismoking",
                                                "If you ever need help or someone to talk to, don't ever hesitate to call. #youarenotalone #staystrong",
                                                "The robot assistants don't even need electricity or batteries! I am in absolute awe.",
                                                "Mate, so proud of you for achieving it. @Luke251",
                                                "Retweet if you love your family! <3 #minilog",
                                                "First love: Medicine, Second love: Photography! #photographersunite",
                                                "@Leon Let's go to the heritage building and take some photos!",
                                                "Need a glass of apple juice tonight. It's been a hectic day! #rawr",
                                                "My pet squirrel ate all my almonds @Uncle #helpme",
                                                "Did you know giraffes are slowly becoming endangered? #sad #tears",
                                                "Can't stop listening to #MiniRockband, they topped the charts - AGAIN!",
                                                "Music - I can't live without it! @Djmini",
                                                "All you need is love <3 @MyLove Thanks for being in my life sweetie",
                                                "Patients building up in A&E, need more hands @allstaff",
                                                "New case, please come quick @surgeons",
                                                "The ECG machine broke down, we need a replacement @Engineer",
                                                "Blood Group O, Rh- needed in the OT - ASAP. #urgent #NOW",
                                                "Where's the patient's FBC? @medicalstudents",
                                                "OMG I forgot to renew the library book I borrowed! #urrggghhh",
                                                "MiniStoryBook is such a great book, have you read it? @Arlene",
                                            };
        int r = Random.Range(0, comment.Count);
        return comment[r];
    }

    /// <summary>
    /// Picks a uniform entry from allSoCache but returns only its name, so GetStaffSprite has to
    /// find the sprite again by searching for that name.
    /// </summary>
    string GetRandomNameForStaff()
    {
        StaffSO[] staffSOCache = soCacheLoader.allSoCache;
        // An empty allSoCache gives index 0 here, and the array access throws.
        int r = Random.Range(0, staffSOCache.Length);
        return staffSOCache[r].staffName;
    }
    /// <summary>
    /// Linear search for the first entry with exactly this name. With duplicate names, the first
    /// matching entry's sprite is returned, which may belong to a different entry than the one
    /// GetRandomNameForStaff picked. A name not found returns null, which leaves the avatar Image
    /// without a sprite.
    /// </summary>
    Sprite GetStaffSprite(string newName)
    {
        StaffSO[] staffSOCache = soCacheLoader.allSoCache;
        for (int i = 0; i < staffSOCache.Length; i++)
        {
            // The comparison is an exact, case-sensitive string match.
            if (staffSOCache[i].staffName == newName)
            {
                return staffSOCache[i].sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// The three tab buttons each leave exactly one of the stats, feed and perks canvases active.
    /// They play the tab sound only when the chosen canvas was not already shown, so tapping the
    /// open tab is silent.
    /// </summary>
    public void OpenHospitalStatsCanvasButton()
    {
        // activeSelf is read before the SetActive calls below; checking afterwards would always
        // find the canvas active and never play the sound.
        if (!hospitalStatsCanvas.activeSelf)
        {
            soundManager.PlayTabSelectSFX();
        }

        hospitalStatsCanvas.SetActive(true);
        minibookHolder.SetActive(false);
        perksCanvas.SetActive(false);
    }
    /// <summary>
    /// Feed tab button; unlike OnMinibookEnable, it keeps the current scroll position.
    /// </summary>
    public void OpenMinibookCanvasButton()
    {

        if (!minibookHolder.activeSelf)
        {
            soundManager.PlayTabSelectSFX();
        }
        hospitalStatsCanvas.SetActive(false);
        minibookHolder.SetActive(true);
        perksCanvas.SetActive(false);
    }
    /// <summary>
    /// Perks tab button; the same sound rule as the other tabs applies.
    /// </summary>
    public void OpenPerksCanvasButton()
    {
        if (!perksCanvas.activeSelf)
        {
            soundManager.PlayTabSelectSFX();
        }
        hospitalStatsCanvas.SetActive(false);
        minibookHolder.SetActive(false);
        perksCanvas.SetActive(true);
    }
    
    /// <summary>
    /// Only shows the dialog; the input field was already emptied by the last cancel or post.
    /// </summary>
    public void OpenNewPostCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        newPostCanvas.SetActive(true);
    }
    
    /// <summary>
    /// Cancelling discards the draft by clearing the input field, so the next open starts empty.
    /// </summary>
    public void CloseNewPostCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        newPostCanvas.SetActive(false);
        commentInputField.GetComponent<TMP_InputField>().text = string.Empty;
    }

    /// <summary>
    /// Closes the dialog, takes the typed text, clears the field, puts the text at the top of the
    /// feed as a new post and scrolls up to show it.
    /// </summary>
    public void PostNewCommentButton()
    {
        soundManager.PlayAccepQuestSFX();
        newPostCanvas.SetActive(false);

        // The body is taken from the separate display text object, not from TMP_InputField.text.
        // Any string is accepted here, including an empty one, and no length limit is applied.
        string inputText = inputFieldText.GetComponent<TextMeshProUGUI>().text;
        commentInputField.GetComponent<TMP_InputField>().text = string.Empty;

        AddNewPost(inputText);

        // Scrolling to 1 brings the top of the feed into view after the redraw.
        minibookScrollRect.verticalNormalizedPosition = 1;

    }

    /// <summary>
    /// Puts a player post at the top of the feed. It drops the last entry, inserts the new one at
    /// index 0 and redraws every slot from the list. Each older post moves down one slot and keeps
    /// its counts and its like or retweet state. Example with 5 slots holding A to E: the list
    /// becomes CEO, A, B, C, D, and E is gone. It needs hoomanComments filled; a null list throws
    /// on access, and an empty one throws in RemoveAt.
    /// </summary>
    void AddNewPost(string newComment) 
    {
        TwitterHooman newHooman = new TwitterHooman();
        // The name and handle are fixed strings for every player post. The counts are left as set
        // on a new TwitterHooman, and any that are zero are given random values when drawn.
        newHooman.name = "CEO";
        newHooman.nickName = "Mini Hospital";
        newHooman.sprite = miniHospitalThumbnailSprite;
        newHooman.comment = newComment;
        newHooman.isLiked = false;
        
        // Removing before inserting keeps the list length equal to the slot count, which the
        // redraw loop below needs for its indexes.
        hoomanComments.RemoveAt(hoomanComments.Count - 1);
        hoomanComments.Insert(0, newHooman);

        // Redrawing calls GetRandomColor again, so every avatar background gets a new tint even
        // though the posts only shift down.
        for (int i = 0; i < bookSlotPanel.transform.childCount; i++)
        {
            InsertDataToElepherPosts(i, hoomanComments[i]);
        }
    }

    /// <summary>
    /// Writes one entry into slot i and fills in its counts. The avatar tint is chosen afresh each
    /// time, name and handle are joined into one line, and the button sprites follow isLiked and
    /// isRetweeted, so a redraw restores the pressed look. Apart from the tint, drawing the same
    /// entry twice shows the same thing.
    /// </summary>
    void InsertDataToElepherPosts(int i, TwitterHooman newHooman) 
    {

        // The tint goes on the background Image (child 0), and the avatar sprite sits on that
        // Image's own first child.
        bookSlotPanel.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = GetRandomColor();

        // A null sprite, as GetStaffSprite can return, is assigned as is.
        bookSlotPanel.transform.GetChild(i).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = newHooman.sprite; //new texture to represent patient
       
        // Uses TextMeshPro rich text: the name is bold, and the @handle is bold in a fixed colour.
        bookSlotPanel.transform.GetChild(i).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "<b>"+ newHooman.name+ "</b><color=#BFBFBFFF><b> @" + newHooman.nickName +"</b></color>";
       
        bookSlotPanel.transform.GetChild(i).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = newHooman.comment;

        // Zero means not yet set. The first draw of an entry gives it 1 to 39 retweets, because
        // Random.Range leaves out 40. The value is stored on the entry, so later redraws show the
        // same count.
        if(newHooman.retweetNumbers == 0)
        {
            newHooman.retweetNumbers = Random.Range(1,40);
        }

        bookSlotPanel.transform.GetChild(i).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text =  newHooman.retweetNumbers.ToString();

        // Likes start at 1 to 299 in the same way. For example, an entry that rolled 57 shows 57
        // on every later redraw, unless the player likes it and it becomes 58.
        if(newHooman.likeNumbers == 0)
        {
            newHooman.likeNumbers =  Random.Range(1,300);
        }
        bookSlotPanel.transform.GetChild(i).transform.GetChild(4).GetComponent<TextMeshProUGUI>().text =  newHooman.likeNumbers.ToString();

       // The sprite set on child 5 is what RetweetTaskOnClick reads by name, so this also decides
       // which way the next click on this slot goes.
       if(newHooman.isRetweeted)
        {
             bookSlotPanel.transform.GetChild(i).transform.GetChild(5).GetComponent<Image>().sprite = retweetButtonPressedSprite;
        }
        else if (!newHooman.isRetweeted)
        {
             bookSlotPanel.transform.GetChild(i).transform.GetChild(5).GetComponent<Image>().sprite = retweetButtonSprite;
        }

        // Like state is restored the same way on child 6, which LikeTaskOnClick reads by sprite
        // name.
        if (newHooman.isLiked)
        {
            bookSlotPanel.transform.GetChild(i).transform.GetChild(6).GetComponent<Image>().sprite = likeButtonPressedSprite;
        }
        else if (!newHooman.isLiked)
        {
            bookSlotPanel.transform.GetChild(i).transform.GetChild(6).GetComponent<Image>().sprite = likeButtonSprite;
        }
    }
}
