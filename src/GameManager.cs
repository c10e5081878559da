using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

/// <summary>
/// Drives one playthrough: seeds affinities, runs NPC planning each round, stages the vote and
/// elimination, then the final council vote and ending. Index 0 of pretenders is the player and
/// every other child of charHolder is cast to NPC, so each non-player child must carry an NPC
/// component.
/// </summary>
public class GameManager : MonoBehaviour
{
    // flavor dialogue box
    public RPGTalk masterTalk;

    public GameObject[] affinityReactionObj;

    // pool of characters
    public Transform charHolder;
    public Elder myElder;

    public Character[] pretenders;
    public Sprite[] charImages;

    /// <summary>
    /// One card per surviving NPC, filled in order by PrepareToVote; needs at least as many entries
    /// as there are NPCs.
    /// </summary>
    public VoteProxy[] voters;

    public GameObject playerCard;
    Button playerCardButton;
    Text playerCardText;


    public string PlayerVoted;
    /// <summary>
    /// Filled in order with eliminated NPCs; needs a slot for each NPC eliminated so far.
    /// </summary>
    public EliminatedProxy[] eliminateds;
    /// <summary>
    /// The final vote counts three reveals, so three council cards are expected.
    /// </summary>
    public CouncilProxy[] councils;

    /// <summary>
    /// Holds the characters with the most votes; trimmed to exactly one before EndVote reads
    /// losers[0].
    /// </summary>
    List<Character> losers;

    public Image rival;
    public Image finalist;

    // references to other classes
    [HideInInspector] public Animator camAnim;

    /// <summary>
    /// Counts the player card plus every NPC card revealed this round; reset in ExplainVote.
    /// </summary>
    int votesRevealed;
    int finalVotesRevealed = 0;
    int finalVotesForPlayer = 0;

    public GameObject dayCard;
    Text dayText;

    [HideInInspector] public Animator bannerAnim;
    [HideInInspector] public Animator fadeAnim;


    /// <summary>
    /// Starts at 1 and rises by one after each elimination, so pretenders.Length - roundNum is the
    /// number of NPCs still standing; with 5 pretenders, round 1 leaves 4.
    /// </summary>
    public int roundNum = 1;

    // one-time global flags
    public bool doIntro = true;
    public bool doAffinityReactions = true;


    // PauseMenu
    GameObject pauseMenu;
    GameObject optionsMenu;

    AudioSource mySource;

    public AudioClip openPause;
    public AudioClip closePause;


    public Font dyslexiaFont;
    Font defaultFont;

    public Toggle fontToggle;

    bool isPaused;

    /// <summary>
    /// Chosen in FinalNight in the range 1 to the rival's finalNightNum; FinalNight only has talks
    /// for keys 1 and 2.
    /// </summary>
    [HideInInspector] public int finalNightKey = 1;

    // affinity adjustment amounts
    // can be set in Inspector but that shouldn't really be used in-game
    [NonSerialized] public int affinityDamage = 25;
    [NonSerialized] public int affinitySynergy = 10;
    [NonSerialized] public int affinityConvo = 10;
    [NonSerialized] public int affinityInflation = 5;

    // Sprites for in-game icons
    public Sprite affIcon;
    public Sprite infoIcon;
    public Sprite readyIcon;

    public Sprite rulesIcon;
    public Sprite leaveIcon;
    public Sprite writeIcon;


    /// <summary>
    /// Runs in Awake so the fonts are stored before any Start, including this one's CheckFont,
    /// reads them.
    /// </summary>
    void Awake()
    {
        // store the dyslexia-friendly font, and the default font of the 'reveal' button for use by dynamically generated text
        PersistentSettings.dyslexicFont = dyslexiaFont;
        // The reveal button's font is taken as the scene default before CheckFont may swap it.
        Text revealText = playerCard.transform.Find("Text").GetComponent<Text>();
        PersistentSettings.defaultFont = revealText.font;
    }

    // Start is called before the first frame update
    void Start()
    {
        // store references
        camAnim = Camera.main.GetComponent<Animator>();
        mySource = Camera.main.GetComponent<AudioSource>();

        playerCardText = playerCard.transform.Find("Text").GetComponent<Text>();
        playerCardButton = playerCard.GetComponent<Button>();

        dayText = dayCard.transform.Find("Number").GetComponent<Text>();
        dayText.text = "1";
        bannerAnim = dayCard.GetComponent<Animator>();
        fadeAnim = dayCard.transform.parent.Find("MasterFade").GetComponent<Animator>();

        // setup pause menu
        pauseMenu = dayCard.transform.parent.Find("PauseMenu").gameObject;
        optionsMenu = dayCard.transform.parent.Find("OptionsMenu").gameObject;


        // Applied before the round begins so every Text that exists now picks up the chosen font.
        CheckFont();
        isPaused = false;
        

        losers = new List<Character>();

        // setup game - get pretenders, assign affinities
        GetPretenders();
        RandomizeAffinities();

        // Delayed to the end of the first frame so every Character has run its own startup before
        // plans are built.
        StartCoroutine("StartCirculate");
    }

    // Update is called once per frame
    void Update()
    {
        // handle pausing
        // escape closes OR pauses
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape only opens the pause menu while the cursor is free, so it can't interrupt
            // camera moves or waits that lock it.
            if (isPaused)
            {
                Resume();
            }
            else if (Cursor.visible && Cursor.lockState == CursorLockMode.None)
            {
                Pause();
            }
        }
            
    }


    /* AWAKE -> START HELPERS */

    void GetPretenders()
    {
        // gets an array of the children of the pretenders object
        // assigns them to the pretenders so we can iterate over it
        int myLength = charHolder.childCount;
        pretenders = new Character[myLength];

        for (int i=0; i<myLength; i++)
        {
            pretenders[i] = charHolder.GetChild(i).GetComponent<Character>();
            // assign ids while we're at it
            pretenders[i].myID = i;
        }
    }

    /// <summary>
    /// Gives each NPC one affinity per pretender, the player included; the self entry is -1 and
    /// never compared.
    /// </summary>
    void RandomizeAffinities()
    {
        for (int i=0; i<pretenders.Length; i++)
        {
            Character character = pretenders[i];
            if (character is NPC)
            {
                // downcast so we can access NPC methods
                NPC target = (NPC)character;
                target.affinities = new int[pretenders.Length];

                // gets an array of character affinities
                for (int j=0; j<pretenders.Length; j++)
                {
                    // affinities cannot be toward self
                    // assign a random integer between -15 and 5
                    if (j != i)
                    {
                        // The upper bound is exclusive for ints, so values run -15 to 5 inclusive.
                        target.affinities[j] = UnityEngine.Random.Range(-15, 6);
                    }
                    else
                    {
                        target.affinities[j] = -1;
                    }
                        
                    
                }

            }
        }
    }


    /* CIRCULATE HELPERS */

    public void CirculateNPCs()
    {
        // every NPC considers their desired partners
        // we need to consider r0 and r3 before we consider the rest, so we loop to prep and to apply those
        foreach (Character character in pretenders)
        {
            if (character is NPC && !character.eliminated)
            {
                NPC target = (NPC)character;
                target.InitialPlan();
            }
        }
        
        // run circulate once: on round 1, this reads their mind and locks in plans
        // on other rounds, they assess changes to the situation and make new decisions from available intel
        foreach (Character character in pretenders)
        {
            if (character is NPC && !character.eliminated)
            {
                NPC target = (NPC)character;
                target.Circulate();
            }
        }

        // for more robust consideration, we loop again, since An Outcome's value is effected by its constituent Partner VoteOption...
        foreach (Character character in pretenders)
        {
            if (character is NPC && !character.eliminated)
            {
                NPC target = (NPC)character;
                target.Circulate();
            }
        }

        // ...and a partner's VoteOption's value is effected by its own constituent Outcome (mutual cycle)
        foreach (Character character in pretenders)
        {
            if (character is NPC && !character.eliminated)
            {
                NPC target = (NPC)character;
                target.Circulate();
            }
        }

        // tiebreaker: on r3 we run numbers to prevent pairs, and thus votes, from tying
        if(roundNum == 3)
        {
            foreach (Character character in pretenders)
            {
                if (character is NPC && !character.eliminated)
                {
                    NPC target = (NPC)character;
                    foreach (Character subCharacter in pretenders)
                    {
                        if (subCharacter is NPC && !subCharacter.eliminated && subCharacter.myID != character.myID)
                        {
                            NPC subTarget = (NPC)subCharacter;
                            VoteOption option = new VoteOption(target, pretenders[0], subTarget);
                            option.Consider();
                        }
                    }
                }
            }
        }



        // final result
        foreach (Character character in pretenders)
        {
            // Logs need myPlan to be set for every surviving NPC, so the passes above must have
            // run.
            if (character is NPC && !character.eliminated)
            {
                NPC target = (NPC)character;
                Debug.Log("After making the rounds, " + target.myName + " is planning to vote with " + target.myPlan.partner.myName + "(" + target.affinities[target.myPlan.partner.myID] + ") against <b>" + target.myPlan.target.myName + "</b>(" + target.affinities[target.myPlan.target.myID] + ").");
                if(target.myPlan.target.myID == 0)
                {
                    Debug.Log("If asked by the player, " + target.myName + " will claim to be voting for <b>" + target.FakePlan(pretenders[0]).target.myName + "</b>.");
                }

                // reduce affinity towards player; ignoring them makes them feel like they're losing influence
                target.affinities[0] -= affinityInflation;
            }
        }
    }


    IEnumerator StartCirculate()
    {
        yield return new WaitForEndOfFrame();
        CirculateNPCs();
    }


    /* TALK HELPERS */

    public Character FindByName(string myName)
    {
        for (int i=0; i<pretenders.Length; i++)
        {
            // it bugs me that this is casing sensitive, but whatever
            if (pretenders[i].name == myName)
            {
                return pretenders[i];
            }
        }

        return null;
    }


    // returns the first NPC that hasn't been eliminated
    public NPC FindRival()
    {
        for (int i=1; i<pretenders.Length; i++)
        {
            if(!pretenders[i].eliminated)
            {
                return (NPC)pretenders[i];
            }
        }

        return null;
    }




    /* VOTING */
    public void PrepareToVote()
    {
        // lock the screen to prevent button spam
        DisableMouse();

        // reset any functionality attached to the Talkbox
        masterTalk.callback = null;

        
        // move the camera
        camAnim.Play("courtyardToCouncil");

        // prepare the variables and proxies
        int index = 0;
        int loserIndex = 0;
        // Survivors fill voters and the eliminated fill eliminateds in ID order, and each card
        // shows charImages[i], so the sprite order must follow child order.
        for (int i=1; i<pretenders.Length; i++)
        {
            NPC target = (NPC)pretenders[i];

            if (!target.eliminated)
            {
                if (!target.spokenToThisRound)
                {
                    // lose affinity for not spending time with someone
                    target.affinities[0] -= affinityInflation;
                }

                // note the proxy is shown
                voters[index].gameObject.SetActive(true);

                // assign that proxy the image of the relevant character
                voters[index].myNPC = target;
                voters[index].SetImage(charImages[i]);

                index ++;
            }
            else
            {
                // as above, but for eliminated side character
                eliminateds[loserIndex].gameObject.SetActive(true);
                eliminateds[loserIndex].myNPC = target;
                eliminateds[loserIndex].SetImage(charImages[i]);

                loserIndex ++;
            }
        }


        // we need to pretend NPCs are considering, regardless of whether they're sticking around - it's supperrr important for tiebreaking rolls
        foreach (Character character in pretenders)
        {
            if (character is NPC && !character.eliminated)
            {
                NPC target = (NPC)character;
                target.Circulate();
            }
        }


        // setup and make the announcement
        StartCoroutine(ExplainVote());
    }

    /// <summary>
    /// Puts survivors' names into variables 1..n and opens the talk for n options, e.g.
    /// "elim-3-start"; the talk file needs a block for each possible count.
    /// </summary>
    public void SetVoteOptions()
    {
        int newIndex = 0;
        // loop through rosters and set all non-eliminated NPCs as a vote option
        foreach (Character characterInLoop in pretenders)
        {
            if (characterInLoop is NPC && !characterInLoop.eliminated)
            {
                masterTalk.variables[newIndex + 1].variableValue = characterInLoop.myName;
                newIndex ++;
            }
        }

        // Talk blocks "elim-N-start" to "elim-N-end" must exist for every survivor count N.
        masterTalk.NewTalk("elim-"+ newIndex.ToString() + "-start", "elim-"+ newIndex.ToString() + "-end");
    }

    // determines which of the NPCs will vote for which of the other pretenders
    // should run at the beginning of each round (or, more accurately, in the night before each disscussion)
    // also contains some overlapping debug info
    public void NPCVotes()
    {
        // clear old votes
        foreach (Character character in pretenders)
        {
            // reset the player
            pretenders[0].votedAgainst.Clear();

            // don't reset eliminated people
            if (!character.eliminated && character is NPC)
            {
                NPC target = (NPC)character;
                target.votedAgainst.Clear();
            }
        }

        // put new ones in
        foreach (Character character in pretenders)
        {
            // 'character' will always be a character, and 'target' an npc - just converts datatype and lets us compare allegiances
            if (!character.eliminated && character is NPC)
            {
                NPC target = (NPC)character;

                // find the intended target of the NPC; put it in that characters votedAgainst tally
                target.myPlan.target.votedAgainst.Add(target);
                Debug.Log(target.myName + " votes for <b>" + target.myPlan.target.myName + "</b>.");
            }
        }
    }

    public void ShowNPCVotes()
    {
        // we've already set the cards for proper folks - just tell them to do their thing
        foreach (VoteProxy voter in voters)
        {
            voter.PrepareVote();
        }

        // prep the player's card
        playerCard.SetActive(true);
        playerCardText.text = "click to reveal";
        playerCardButton.interactable = true; // button appears greyed-out if interactable is disabled, so keep this enabled and use color-block instead
    }

    public void RevealPlayerVote()
    {
        // make new vote UI
        playerCardText.text = PlayerVoted;
        playerCardButton.interactable = false;

        foreach (Character character in pretenders)
        {
            if (character is NPC && !character.eliminated)
            {
                NPC target = (NPC)character;

                // disappoint anyone who was excluded from the player's plan
                if (target.myPlan.partner.myID == 0 // target's partner is the player
                    && target.myPlan.target.myID != FindByName(PlayerVoted).myID // target didn't vote for player's target
                    && target.myPlan.target.myID != 0) // target didn't vote for player
                {
                    Disappoint(target);
                }
            }
        }

        votesRevealed ++;
        // end voting after all proxies have been reviewed
        if (votesRevealed > pretenders.Length - roundNum)
        {
            StartCoroutine(CheckForTie());
        }
    }

    // find the voter card of the character that voted for the player's victim and play their second reaction, revealing that they didn't vote for the player
    public void Disappoint(NPC dissed)
    {
        // Matches on myName, so names must be unique; every card in voters needs myNPC assigned
        // before this runs.
        foreach (VoteProxy voter in voters)
        {
            if (voter.myNPC.myName == dissed.myName)
            {
                // disable component first to trigger animation
                voter.reactionText.gameObject.SetActive(false);
                voter.reactionText.text = dissed.DisappointedLine();
                voter.reactionText.gameObject.SetActive(true);
                break;
            }
        }
    }

    public void VoteRevealed()
    {
        votesRevealed ++;
        // end voting after all proxies have been revealed
        if (votesRevealed > pretenders.Length - roundNum)
        {
            StartCoroutine(CheckForTie());
        }
    }

    /// <summary>
    /// Sums every other NPC's affinity toward each survivor; the player's view isn't counted. With
    /// equal scores the lower ID wins, since a later score must be strictly higher.
    /// </summary>
    public NPC FindWinner()
    {
        // compile scores, find the npc with the highest one
        int winningScore = -9999;
        int winningIndex = -1;

        for (int i=1; i<pretenders.Length; i++)
        {
            if (!pretenders[i].eliminated)
            {
                int thisScore = 0;

                // loop through the rest of the characters again
                for (int j=1; j<pretenders.Length; j++)
                {
                    if (j != i)
                    {
                        // add the NPCs affinity with the current character to the total score
                        NPC onLook = (NPC)pretenders[j];
                        thisScore += onLook.affinities[i];
                    }
                }

                // make sure everything is being counted right
                Debug.Log(pretenders[i] + "'s score is " + thisScore);

                // see if it's the winning score
                // (we go from index [1] to [length], skipping 0, and comparing greaters, so we never have to worry about ties)
                if (thisScore > winningScore)
                {
                    winningScore = thisScore;
                    winningIndex = i;
                }
            }
        }

        return (NPC)pretenders[winningIndex];
    }




    public void EndVote()
    {
        // hide all proxies, the player's too
        foreach (VoteProxy voter in voters)
        {
            voter.HideVote();
        }
        playerCard.SetActive(false);


        // resolve vote
        if (losers[0].myID == 0)
        {
            // pick the winner
            NPC winningCharacter = FindWinner();

            // tell everyone we won and have the winner show up to be announced
            Debug.Log("<b>" + winningCharacter.myName + " wins</b>");
            WhoWon.winner = winningCharacter.myName;
            StartCoroutine(PlayEnding());
        }
        else
        {
            // if this is our last round, ask for a trade
            if(pretenders.Length - roundNum <= 2)
            {
                // hide the loser
                NPC finalLoser = (NPC)losers[0];
                // Moved far below view instead of disabled so the object stays active.
                finalLoser.gameObject.transform.position = new Vector3(finalLoser.gameObject.transform.position.x, -100, finalLoser.gameObject.transform.position.z);

                // make the discussion happen
                UnityEvent toFinalRound = new UnityEvent();
                toFinalRound.AddListener(StartFinalNight);
                masterTalk.callback = toFinalRound;

                // Talk
                masterTalk.variables[0].variableValue = FindRival().myName;
                // Reset here so the later FinalVoteRevealed calls count from zero.
                finalVotesRevealed = 0;
                finalVotesForPlayer = 0;

                // clean up elders
                foreach (CouncilProxy elder in councils)
                {
                    elder.HideVote();
                }

                masterTalk.NewTalk("finalround-start", "finalround-end");
            }
            else
            {
                StartCoroutine(ReturnToDiscuss());
            }   
        }
    }

    public void StartFinalNight()
    {
        StartCoroutine(FinalNight());
    }
    public void StartFinalMorning()
    {
        StartCoroutine(FinalMorning());
    }

    // on the final night, the rival talks with the player
    // the conversation depends on a random key and on the rival's affinity for the player (ally, rival or neutral finalist)

    IEnumerator FinalNight()
    {
        finalist.sprite = charImages[FindRival().myID];

        camAnim.Play("councilToChambers");
        DisableMouse();
        yield return new WaitForSeconds(2.5f);
        EnableMouse();

        masterTalk.callback = null;

        // roll for text
        NPC theRival = FindRival();
        theRival.SetTalking(1);

        // The upper bound is exclusive, so keys run 1 to finalNightNum.
        finalNightKey = UnityEngine.Random.Range(1, theRival.finalNightNum + 1);
        // Above liked gives the ally talk, below hated the rival talk, anything else the neutral
        // finalist talk.
        int affinityOfPlayer = theRival.affinities[0];
        if(finalNightKey == 1)
        {
            if (affinityOfPlayer > theRival.liked)
            {
                masterTalk.NewTalk("ally-1-start", "ally-1-end");
            }
            else if (affinityOfPlayer < theRival.hated)
            {
                masterTalk.NewTalk("rival-1-start", "rival-1-end");
            }
            else
            {
                masterTalk.NewTalk("finalist-1-start", "finalist-1-end");
            }
        }
        else if (finalNightKey == 2)
        {
            if (affinityOfPlayer > theRival.liked)
            {
                masterTalk.NewTalk("ally-2-start", "ally-2-end");
            }
            else if (affinityOfPlayer < theRival.hated)
            {
                masterTalk.NewTalk("rival-2-start", "rival-2-end");
            }
            else
            {
                masterTalk.NewTalk("finalist-2-start", "finalist-2-end");
            }
        }
    }


    IEnumerator FinalMorning()
    {
        // The final morning counts as a new day, so the banner shows the next number.
        roundNum ++;

        // switch up the nameplate to signify the new round
        // nameplate fade makes more sense at DM so it's in a different place, fine here
        bannerAnim.Play("bannerOut");
        yield return new WaitForSeconds(0.5f);

        camAnim.Play("chambersToCourtyard");
        DisableMouse();
        yield return new WaitForSeconds(3.5f);

        // put the number on the nameplate
        dayText.text = roundNum.ToString();

        // fade in
        bannerAnim.Play("bannerIn");
        yield return new WaitForSeconds(4.0f);
        EnableMouse();


        UnityEvent finalVoteAnnounce = new UnityEvent();
        finalVoteAnnounce.AddListener(StartFinal);

        masterTalk.callback = finalVoteAnnounce;
        masterTalk.NewTalk("final-1-start", "final-1-end");
    }

    
    IEnumerator PlayEnding()
    {
        // fade out
        fadeAnim.Play("masterFadeOut");
        yield return new WaitForSeconds(1.5f);

        // Scene index 3 must be the ending scene in the build settings.
        SceneManager.LoadScene(3);
    }





    public void SetupFinalReveal()
    {
        // show all proxies
        foreach (CouncilProxy councilCard in councils)
        {
            councilCard.PrepareVote();
        }

        rival.gameObject.SetActive(true);
        rival.sprite = charImages[FindRival().myID];

        // clear out the talk
        masterTalk.callback = null;
    }

    public void FinalVoteRevealed(bool forPlayer)
    {
        finalVotesRevealed ++;

        if (forPlayer)
        {
            finalVotesForPlayer ++;
        }

        // Resolves after the third council card reveal; the count was reset in EndVote.
        if (finalVotesRevealed >= 3)
        {
            StartCoroutine(ResolveFinalVote());
        }
    }

    IEnumerator ResolveFinalVote()
    {
        Debug.Log("Resolving final vote; Rowan received " + finalVotesForPlayer + " votes.");
        yield return new WaitForSeconds(1);

        PickWinner();
    }


    public void PickWinner()
    {
        // clear out the talk
        masterTalk.callback = null;


        // give the player a happy speech
        if (finalVotesForPlayer >= 2)
        {
            if (finalVotesForPlayer > 2)
            {
                WhoWon.winner = "Unanimous";
            }
            else
            {
                WhoWon.winner = "Split";
            }

            UnityEvent announceFinalWinner = new UnityEvent();
            announceFinalWinner.AddListener(StartPlayEnding);

            masterTalk.callback = announceFinalWinner;
            masterTalk.NewTalk("won-start", "won-end");
        }
        // give the player the ending of their choice
        else
        {
            // find the rival
            NPC finalRival = FindRival();
            string winMessage = "";

            // this assumes a list of four, would also have to adjust for every NPC
            if (finalRival.myName == "Adaro")
            {

                winMessage = "Adaro, Prince of Eveningstar no more, shall wear the Ironwood Crown. Long live the High King!";
                Debug.Log("<b>Adaro wins</b>");
                WhoWon.winner = "Adaro";
            }
            else if (finalRival.myName == "Borrum")
            {
                winMessage = "Borrum, Prince of Rivermoon no more, shall wear the Ironwood Crown. Long live the High King!";
                Debug.Log("<b>Borrum wins</b>");
                WhoWon.winner = "Borrum";
            }
            else if (finalRival.myName == "Elsinore")
            {
                winMessage = "Elsinore, Princess of Glimmergreen no more, shall wear the Ironwood Crown. Long live the High Queen!";
                Debug.Log("<b>Elsinore wins</b>");
                WhoWon.winner = "Elsinore";
            }
            else if (finalRival.myName == "Thorn")
            {
                winMessage = "Thorn, Princess of Murkenvale no more, shall wear the Ironwood Crown. Long live the High Queen!";
                Debug.Log("<b>Thorn wins</b>");
                WhoWon.winner = "Thorn";
            }

            masterTalk.variables[0].variableValue = winMessage;
            masterTalk.NewTalk("second-start", "second-end");

            // The callback is set after NewTalk starts, so it applies when this talk ends.
            UnityEvent toTitle = new UnityEvent();
            toTitle.AddListener(StartPlayEnding);
            masterTalk.callback = toTitle;
        }
    }

    public void StartPlayEnding()
    {
        StartCoroutine(PlayEnding());
    }


    public void StartFinal()
    {
        StartCoroutine(ToFinal());
    }

    IEnumerator ToFinal()
    {
        // clear his talk after basically every use
        myElder.SetTalking(0);
        masterTalk.callback = null;

        // get the number of eliminated NPCs and find their indices

        int index = 0;
        for (int i=1; i<pretenders.Length; i++)
        {
            NPC target = (NPC)pretenders[i];
            if (target.eliminated)
            {
                // setup the voters
                councils[index].myNPC = target;
                councils[index].SetImage(charImages[i]);
                index ++;
            }
        }

        camAnim.Play("courtyardToBalcony");
        DisableMouse();
        yield return new WaitForSeconds(2.5f);
        EnableMouse();

        // ask for input
        masterTalk.NewTalk("case-start", "case-end");
    }



    public void NextRound()
    {
            roundNum ++;
            // rotate everyone's "plans" and speak from improved positions
            CirculateNPCs();
    }



    /// <summary>
    /// Tallies only the characters not yet eliminated, so last round's tallies on eliminated NPCs
    /// don't count. Zero-vote characters tie at the start, but any vote clears them out.
    /// </summary>
    IEnumerator CheckForTie()
    {
        // wait to give players time to review
        DisableMouse();
        yield return new WaitForSeconds(1.0f);
        EnableMouse();

        // go through again to look for tie
        int votesAgainst = 0;
        foreach (Character character in pretenders)
        {
            if (!character.eliminated)
            {
                // tied with ones in the list
                if(character.votedAgainst.Count == votesAgainst)
                {
                    losers.Add(character);
                }
                // tops the tally
                else if (character.votedAgainst.Count > votesAgainst)
                {
                    losers.Clear();
                    losers.Add(character);
                    votesAgainst = character.votedAgainst.Count;
                }
            }
        }

        // if there's just one input talk ending to see if we go to the title after talking
        // if there's more, join the talks together so if you skip you don't have to sit through multiple rolls
        UnityEvent endVote = new UnityEvent();
        endVote.AddListener(EndVote);
        // The callback is attached before the talk starts so EndVote runs when it closes.
        masterTalk.callback = endVote;

        if (losers.Count > 1)
        {
            // detect a tie; follow up with randomly picking someone else
            // we set all the variables for the bits of the talk, but only play the ones we need; the first should always be "the player was voted for"
            int randomIndex = UnityEngine.Random.Range(0, losers.Count);
            Character tempChar = losers[randomIndex];
            losers.Clear();
            losers.Add(tempChar);
            losers[0].eliminated = true;
            masterTalk.variables[0].variableValue = "I choose <b>" + losers[0].myName + "</b> for elimination. " + losers[0].myName + ", please take your seat on the Inner Circle.";

            masterTalk.NewTalk("tied-start", "tied-end");
        } 
        else 
        {
            // announce one person
            // append a message saying this
            masterTalk.variables[0].variableValue = "<b>" + losers[0].myName + "</b>, you have been eliminated. Please take your seat on the Inner Circle.";
            losers[0].eliminated = true;


            masterTalk.NewTalk("voted-start", "voted-end");
        }
    }



    IEnumerator ReturnToDiscuss()
    {
        // don't talk about the vote anymore
        masterTalk.callback = null;

        // clear round flags
        foreach (Character character in pretenders)
        {
            if (character is NPC)
            {
                NPC target = (NPC)character;
                target.spokenToThisRound = false;
                target.convoThisRound = false;

                if (target.eliminated)
                {
                    // relocate eliminated NPCs to the void for the rest of the game
                    target.gameObject.transform.position = new Vector3(target.gameObject.transform.position.x, -100, target.gameObject.transform.position.z);
                }
            }
        }


        DisableMouse();

        // switch up the nameplate to signify the new round
        bannerAnim.Play("bannerOut");
        yield return new WaitForSeconds(0.5f);

        // move the camera back and get ready for the next round
        camAnim.Play("councilToCourtyard");
        // NextRound raises roundNum and re-plans during the camera move, before the new day number
        // is shown.
        NextRound();

        // wait for fade
        yield return new WaitForSeconds(3.5f);

        // put the number on the nameplate
        dayText.text = roundNum.ToString();

        // fade in
        bannerAnim.Play("bannerIn");
        yield return new WaitForSeconds(3.5f);


        EnableMouse();

        // clean up the cards
        foreach (VoteProxy voteCard in voters)
        {
            voteCard.gameObject.SetActive(false);
        }
    }

    // this is part of PrepareToVote(); needed to coroutine due to wait, as the function itself needs to be basically void to resolve its oddly-scoped vars
    IEnumerator ExplainVote()
    {
        // The wait must cover the camera move started in PrepareToVote before input is unlocked.
        myElder.SetTalking(0);
        // wait for camera to arrive
        yield return new WaitForSeconds(2.5f);


        // unlock the cursor
        EnableMouse();
        
        // determine the vote outcomes
        NPCVotes();

        // make sure things are hidden until approriate
        foreach (VoteProxy voter in voters)
        {
            voter.HideVote();
        }
        playerCard.SetActive(false);



        // reset the vote tracker
        votesRevealed = 0;


        // let the player pick who to vote for
        UnityEvent foldOptions = new UnityEvent();
        foldOptions.AddListener(SetVoteOptions);
        masterTalk.callback = foldOptions;
        masterTalk.NewTalk("explain-1-start", "explain-1-end");
    }



    public void DisableMouse()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }


    public void EnableMouse()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }



    public void Pause()
    {
        mySource.PlayOneShot(openPause);
        pauseMenu.SetActive(true);
        isPaused = true;
        // Time.timeScale 0 stops the WaitForSeconds delays too, so coroutines wait until Resume.
        Time.timeScale = 0f;
        masterTalk.passWithMouse = false;
    }

    public void Resume()
    {
        mySource.PlayOneShot(closePause);

        // reset day2 text
        Text[] pauseChildren = pauseMenu.GetComponentsInChildren<Text>();
        foreach (Text child in pauseChildren)
        {
            // Every pause-menu Text is reset to the material the day number uses.
            child.material = dayText.material;
        }

        optionsMenu.SetActive(false);
        pauseMenu.SetActive(false);
        isPaused = false;
        Time.timeScale = 1f;
        masterTalk.passWithMouse = true;
    }

    public void CheckFont()
    {
        // update settings to reflect in-game settings
        if (PersistentSettings.dyslexicFontEnabled)
        {
            // update the toggle
            fontToggle.isOn = true;

            // switch text
            // we have to check every object because they might have been turned on/off
            // we don't have to turn the other font "off" because in the two cases where this is called it will always be right
            Text[] objects = FindObjectsOfType<Text>();
            foreach (Text obj in objects)
            {
                obj.font = PersistentSettings.dyslexicFont;
            }
        }

        // otherwise, no changes - default until told otherwise
    }
}
