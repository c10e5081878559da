// The Day scene, played as the example builds it.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Drives the Day scene through Play with typed commands, such as clicks on named objects, "next"
/// and keys. Each Do returns the printed text, and the tests check that text and the game manager's
/// state. Each test starts from Play.Load(2), Play.Day or Play.ToFinal. Some tests then set a
/// pretender's affinities, plan or convoKey directly to force one branch of the talk before
/// clicking. Regex patterns use (?s), so their parts must appear in that order across lines. Index
/// 0 of affinities is the slot of pretenders[0], Rowan, the player.
/// </summary>
public class DayTests
{
    [Fact]
    public void DayStartPlaysTheEldersIntroAndMakesEveryPlan()
    {
        Play.Load(2);
        // The text after the last "=== Scene 2" header is the only part kept, so lines printed by
        // earlier scenes cannot satisfy the match.
        string day = Play.Screen.Split("=== Scene 2").Last();
        Assert.Matches("(?s)plays dayIntro.*After making the rounds.*\\[shown\\] DayCard.*\\[Number\\] 1.*The Elder: Welcome", day);
        foreach (NPC npc in Play.Gm.pretenders.OfType<NPC>())
        {
            // Each NPC holds -1 regard for itself and never plans against itself.
            Assert.Equal(-1, npc.affinities[npc.myID]);
            Assert.NotSame(npc, npc.myPlan.target);
        }
    }

    [Fact]
    public void GreetingIsTheFirstMeetingThenALineByRegardWithTheHomeMenu()
    {
        Play.Day();
        string first = Play.Do("click Adaro", "next");
        Assert.Contains("Adaro: I am Adaro, Prince of Eveningstar.", first);
        // The fourth choice is one of two questions picked by convoKey. Subtracting 1 turns
        // convoKey 1 into the Hinterlands question and convoKey 2 into the insurgent one.
        Assert.Contains("[4] " + new[] { "What are your thoughts on the situation in the Hinterlands?", "I understand your kingdom is struggling with an insurgent element of late." }[Play.Npc("Adaro").convoKey - 1], first);
        // With Rowan's regard cut to 0, the greeting after the first meeting is the curt "Yes?"
        // line.
        Play.Npc("Adaro").affinities[0] = 0;
        Assert.Contains("Adaro: Yes?", Play.Do("click Adaro"));
        Assert.Contains("[5] Farewell.", Play.Do("next"));
    }

    [Fact]
    public void ProposalNamesACoverTargetForRowanAndTakesEachAnswer()
    {
        Play.Day();
        NPC adaro = Play.Npc("Adaro");
        // Adaro's plan is aimed at Rowan himself, so his proposal must name the cover target that
        // FakePlan gives for Rowan instead.
        adaro.myPlan = new VoteOption(adaro, adaro, Play.Gm.pretenders[0]);
        string cover = adaro.FakePlan(Play.Gm.pretenders[0]).target.myName;
        Assert.Contains("Adaro: I believe it is time for " + cover + " to go.", Play.Do("click Adaro", "next", "click 1"));
        Assert.Contains("Adaro: Aha! Excellent.", Play.Do("click 1"));
        // The path goes back through the talk menu to propose again. Each later click sequence
        // picks a different answer to the same proposal.
        Assert.Contains("Adaro: Ha! Against whom shall we conspire?", Play.Do("next", "click 1", "click 2"));
        Assert.Contains("Adaro: Well, perhaps we can figure something else out, then.", Play.Do("click 4", "next", "click 1", "click 3"));
    }

    [Fact]
    public void OpinionOfEachLivingPretenderFollowsTheRegardBand()
    {
        Play.Day();
        // A regard of 30 for Thorn falls in the band whose opinion line is "quite grown on me".
        Play.Npc("Adaro").affinities[Play.Npc("Thorn").myID] = 30;
        string menu = Play.Do("click Adaro", "next", "click 2");
        Assert.Contains("[1] Borrum", menu);
        Assert.Contains("[4] Never mind.", menu);
        Assert.Contains("Adaro: Thorn has... quite grown on me.", Play.Do("click 3"));
        Assert.Contains("[3] Thorn", Play.Do("click 1"));
        Assert.Contains("[5] Farewell.", Play.Do("click 4", "next"));
    }

    [Fact]
    public void AskingForAVoteAgainstTheirOwnTargetIsAlreadyAgreed()
    {
        Play.Day();
        NPC adaro = Play.Npc("Adaro");
        // basePlan is set along with myPlan, so Borrum stays Adaro's target when Rowan asks for a
        // vote against Borrum.
        adaro.myPlan = adaro.basePlan = new VoteOption(adaro, adaro, Play.Npc("Borrum"));
        Assert.Contains("Adaro: Great minds think alike!", Play.Do("click Adaro", "next", "click 3", "click 1"));
        Assert.Contains("[3] Thorn", Play.Do("click 1"));
        Assert.Contains("[5] Farewell.", Play.Do("click 4", "next"));
    }

    [Fact]
    public void ConversationRaisesRegardOnceARound()
    {
        Play.Day();
        NPC adaro = Play.Npc("Adaro");
        int before = adaro.affinities[0];
        // Choice 4 asks the question, and choice 1 answers it, which plays the reaction-up
        // animation.
        Assert.Contains("A fair question.", Play.Do("click Adaro", "next", "click 4"));
        Assert.Contains("[Reaction Up] plays affinityReactionUp", Play.Do("click 1"));
        // One answer adds exactly 10 to Adaro's regard for Rowan.
        Assert.Equal(before + 10, adaro.affinities[0]);
        Assert.Contains("Adaro: ...", Play.Do("next"));
        // A second round of the same talk greys out choice 4, so regard cannot be raised twice in
        // a round.
        Assert.Contains("[4, can't click]", Play.Do("next"));
    }

    [Fact]
    public void CrushGossipFollowsThePretendersRegard()
    {
        Play.Day();
        Play.Npc("Adaro").convoKey = 1;
        // convoKey 1 leads to the gossip branch, and Thorn's regard of 7 for Elsinore is what
        // makes Elsinore the named crush.
        Play.Npc("Thorn").affinities[Play.Npc("Elsinore").myID] = 7;
        Assert.Contains("[1] Do tell.", Play.Do("click Adaro", "next", "click 4", "click 2", "next"));
        Assert.Contains("Adaro: They say Thorn is fond of Elsinore.", Play.Do("click 1"));
    }

    [Fact]
    public void GoodbyeEndsTheTalk()
    {
        Play.Day();
        Assert.Contains("Borrum: 'Til next time, then.", Play.Do("click Borrum", "next", "click 5"));
    }

    [Fact]
    public void ElderExplainsTheVoteAndAnswersEveryLoreLeaf()
    {
        Play.Day();
        Assert.Contains("The Elder: As you wish.", Play.Do("click Elder", "next", "click 2", "next", "next", "next", "click 2"));
        // Each pair is a path of menu numbers under the Elder's lore choice and words expected in
        // the last talk line. Paths ending on a back option expect the parent menu's question
        // again, and 4 leaves the lore talk.
        var leaves = new (string, string)[]
        {
            ("1 1 1", "Eveningstar"), ("1 1 2", "Glimmergreen"), ("1 1 3", "Murkenvale"), ("1 1 4", "Rivermoon"),
            ("1 2 1", "Arboreal"), ("1 2 2", "Hinterlands"), ("1 2 3", "Oversea"), ("1 2 4", "Windy Moor"),
            ("2 1 1", "Diarchs"), ("2 1 2", "Goodmother"), ("2 1 3", "hidden faith"), ("2 2 1", "Serpent"),
            ("2 2 2", "Wardens"), ("2 3", "Blight"), ("3 1", "ash"), ("3 2", "old king"), ("3 3 1", "castle"),
            ("3 3 2", "chooses who"), ("3 3 3", "seats those"),
            ("1 3", "What would you know?"), ("1 1 5", "Which places?"), ("1 2 5", "Which places?"), ("2 4", "What would you know?"),
            ("2 1 4", "Which powers?"), ("2 2 3", "Which powers?"), ("3 4", "What would you know?"), ("3 3 4", "Which history?"), ("4", "As you wish."),
        };
        foreach (var (path, answer) in leaves)
        {
            // Every path reopens the Elder talk from the start, so no leaf depends on where the
            // previous one ended.
            string printed = Play.Do(new[] { "click Elder", "next", "click 3" }.Concat(path.Split(' ').Select(n => "click " + n)).ToArray());
            // Only the last TalkText line is checked, so words printed earlier on the same path
            // cannot pass for the answer.
            Assert.Contains(answer, printed.Split('\n').Where(l => l.StartsWith("[TalkText]")).Last());
        }
        Assert.Contains("The Elder: I shall await your return.", Play.Do("click Elder", "next", "click 4"));
    }

    [Fact]
    public void CallingTheVoteRecordsRowansVoteWithItsRegardEffects()
    {
        Play.Day();
        string printed = Play.Do("click Elder", "next", "click 1", "click 1", "next", "next", "next");
        // Calling the vote moves the camera to the council and lists the four pretenders as
        // choices 1 to 4.
        Assert.Matches("(?s)plays courtyardToCouncil.*\\[shown\\] Vote 4.*The time has come to vote.*\\[1\\] Adaro.*\\[4\\] Thorn", printed);
        NPC adaro = Play.Npc("Adaro");
        int before = adaro.affinities[0];
        Assert.Contains("Rowan: I have made my choice.", Play.Do("click 1"));
        Assert.Equal("Adaro", Play.Gm.PlayerVoted);
        Assert.Contains(Play.Gm.pretenders[0], adaro.votedAgainst);
        // Voting against Adaro records Rowan in his votedAgainst and lowers his regard for Rowan
        // by 25.
        Assert.Equal(before - 25, adaro.affinities[0]);
    }

    [Fact]
    public void RevealingEveryCardEliminatesOneAndStartsTheNextDay()
    {
        Play.Day();
        string printed = Play.Eliminate("Borrum");
        // Each player card is revealed before each vote card, and the elimination line comes
        // before the next day's card shows round 2.
        Assert.Matches("(?s)\\[PlayerCard\\] Borrum.*\\[Vote 1/VoteCard\\] Borrum.*Borrum, you have been eliminated.*After making the rounds.*\\[Number\\] 2", printed);
        Assert.True(Play.Npc("Borrum").eliminated);
        Assert.Equal(2, Play.Gm.roundNum);
    }

    [Fact]
    public void RowanVotedOutCrownsTheFoundWinner()
    {
        Play.Day();
        Play.Eliminate("Rowan");
        Assert.Equal("Ending", SceneManager.GetActiveScene().name);
        // The winner printed to the log must match the one stored in WhoWon.
        Assert.Contains("[log] " + WhoWon.winner + " wins", Play.Screen);
        Assert.Contains("[EndingText] The High Conclave is over.", Play.Screen.Split("=== Scene 3").Last());
    }

    [Fact]
    public void FinalRoundPlaysTheNightWithTheRivalThenTheMorningAndTheCase()
    {
        Play.Day();
        Play.Eliminate("Adaro");
        Play.Eliminate("Borrum");
        Assert.Contains("The Elder: Only Prince Rowan and Thorn remain.", Play.Eliminate("Elsinore"));
        // A regard of 30 makes Thorn's night line the friendly one checked below.
        Play.Npc("Thorn").affinities[0] = 30;
        string night = Play.Do("next", "next", "next");
        Assert.Matches("(?s)\\[Finalist\\] shows Thorn.*Thorn: Whatever tomorrow brings, Rowan, I count you a friend.*\\[1\\] Share a drink.", night);
        string morning = Play.Do("click 1", "next", "next");
        Assert.Matches("(?s)Thorn: To tomorrow, then.*\\[Number\\] 4.*The Elder: The final morning has come.*plays courtyardToBalcony.*\\[1\\] I have made my case.", morning);
    }

    [Fact]
    public void JuryTalksChangeRegardAndTheEldersPortraitAsksForTheCase()
    {
        Play.ToFinal();
        // Only what stands where the camera is can be clicked: the courtyard, then the balcony.
        Assert.Contains("You can click: Adaro, Borrum, Elsinore, Thorn, Elder\n", Play.Screen.Split("=== Scene 2: Day ===").Last());
        Assert.Contains("You can click: Council 1, Council 2, Council 3, Elder Portrait, 1, 2\n", Play.Do("look"));
        NPC adaro = Play.Npc("Adaro");
        int before = adaro.affinities[0];
        string jury = Play.Do("click Council 1", "next");
        Assert.Contains("Adaro: You voted against me, Rowan.", jury);
        // The number of the "judge me fairly" choice is not fixed, so it is read from the printed
        // menu.
        string fairly = Regex.Match(jury, "\\[(\\d)\\] I hope you will judge me fairly.").Groups[1].Value;
        Assert.Contains("Adaro: I shall remember that.", Play.Do("click " + fairly));
        Assert.Equal(before + 10, adaro.affinities[0]);
        // A second talk with the same council member gives only the "heard you already" line.
        Assert.Contains("Adaro: I have heard you already.", Play.Do("click Council 1"));
        Assert.Contains("[2] Not yet.", Play.Do("click Elder Portrait", "next"));
    }

    [Fact]
    public void FinalVoteRevealsTheCouncilCardsAndCrownsRowan()
    {
        Play.ToFinal();
        // Full regard from all three council members makes each of their cards read Rowan.
        foreach (string name in new[] { "Adaro", "Borrum", "Elsinore" }) Play.Npc(name).affinities[0] = 100;
        string reveal = Play.Do("click 1", "next");
        Assert.Matches("(?s)and Thorn\\..*\\[shown\\] Council 3/VoteCard.*\\[Rival\\] shows Thorn", reveal);
        // Each card shows its vote only when clicked, and after that it can no longer be clicked.
        string votes = Play.Do("click Council 1/VoteCard", "click Council 2/VoteCard", "click Council 3/VoteCard");
        Assert.Matches("(?s)\\[Council 3/VoteCard, can't click\\] Rowan.*Long live the High King!", votes);
        Assert.Contains("=== Scene 3: Ending ===", Play.Do("next"));
        Assert.Equal("Unanimous", WhoWon.winner);
    }

    [Fact]
    public void PauseStopsTimeAndTalkAndEachButtonGoesOn()
    {
        Play.Day();
        Play.Do("click Adaro");
        Assert.Matches("(?s)\\[sound\\] pause-open.*\\[shown\\] PauseMenu", Play.Do("key Escape"));
        // Time stops while paused, so "next" prints no talk text until the menu closes.
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("[TalkText]", Play.Do("next"));
        Assert.Contains("[shown] OptionsMenu", Play.Do("click Options"));
        Assert.Contains("[hidden] PauseMenu", Play.Do("key Escape"));
        // Escape from the options hides the pause menu, and the talk goes on from where it
        // stopped.
        Assert.Contains("[TalkText] Adaro: What brings you here?", Play.Do("next"));
        Assert.Contains("[hidden] PauseMenu", Play.Do("key Escape", "click Resume"));
        // Restart reloads the Day scene and Menu loads scene 0, so Play.Day is needed again before
        // testing Desktop.
        Assert.Contains("=== Scene 2: Day ===", Play.Do("key Escape", "click Restart"));
        Assert.Contains("=== Scene 0: Menu ===", Play.Do("key Escape", "click Menu"));
        Play.Day();
        Assert.Contains("[quit]", Play.Do("key Escape", "click Desktop"));
    }
}
