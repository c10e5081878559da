// The rules the game rests on, each through its own objects as the Day
// scene joins them. Regard arrays are indexed by myID: Rowan, Adaro, Borrum, Elsinore, Thorn.
using System.Linq;
using UnityEngine;
using Xunit;

public class VoteOptionRules
{
    /// <summary>
    /// Shared by the tests of this class and filled by Day; this only works because the assembly
    /// turns off parallel test runs.
    /// </summary>
    static NPC adaro, borrum;
    static Character rowan, elsinore, thorn;

    /// <summary>
    /// Loads the Day through Play.Day and binds the five characters. Rowan is taken from
    /// pretenders[0] as a plain Character because Play.Npc would cast him to NPC. Adaro's regard
    /// array is then replaced whole by the given values.
    /// </summary>
    static void Day(params int[] adaroRegard)
    {
        Play.Day();
        (adaro, borrum, rowan, elsinore, thorn) = (Play.Npc("Adaro"), Play.Npc("Borrum"), Play.Gm.pretenders[0], Play.Npc("Elsinore"), Play.Npc("Thorn"));
        adaro.affinities = adaroRegard;
    }

    [Fact]
    public void StrengthAndFakeStrengthCountOnlyLivingRivals()
    {
        // Adaro's regard: Rowan 7, himself -1, Borrum 2, Elsinore 5, Thorn 9.
        Day(7, -1, 2, 5, 9);
        // Strength is Adaro's regard for the partner minus his regard for the target: 2 - 9 = -7.
        Assert.Equal(2 - 9, new VoteOption(adaro, borrum, thorn).Strength());
        Assert.Equal(4, new VoteOption(adaro, borrum, thorn).FakeStrength());
        // Eliminating Elsinore, whose regard is 5, moves the fake strength from 4 to 6. So her
        // regard counted while she lived and stops counting once she is out.
        elsinore.eliminated = true;
        Assert.Equal(6, new VoteOption(adaro, borrum, thorn).FakeStrength());
        // Swapping partner and target gives a different result, so FakeStrength is not symmetric
        // in the two.
        Assert.Equal(0, new VoteOption(adaro, thorn, borrum).FakeStrength());
    }

    [Fact]
    public void ConsiderWeighsAPretendersDealAgainstMyPlanAndRowansAgainstBasePlan()
    {
        // Adaro's regard: Rowan 0, himself -1, Borrum 10, Elsinore 0, Thorn -10.
        Day(0, -1, 10, 0, -10);
        // Adaro's own plan, with himself as partner, has strength -1 - 0 = -1. The same object is
        // both myPlan and basePlan.
        adaro.myPlan = adaro.basePlan = new VoteOption(adaro, adaro, elsinore);
        // Borrum's deal against Thorn has strength 10 - (-10) = 20, which beats -1, so it is taken
        // and becomes myPlan.
        var deal = new VoteOption(adaro, borrum, thorn);
        Assert.True(deal.Consider());
        Assert.Same(deal, adaro.myPlan);

        // Rowan's deal against Elsinore has strength 0 - 0 = 0. That loses to the current myPlan
        // (20) but beats basePlan (-1). Its acceptance shows Rowan's offers are measured against
        // basePlan.
        var rowansDeal = new VoteOption(adaro, rowan, elsinore);
        Assert.True(rowansDeal.Consider());
        Assert.Same(rowansDeal, adaro.myPlan);
        adaro.myPlan = deal;
        // Borrum's deal against Elsinore has strength 10 - 0 = 10, which is below the deal's 20,
        // so myPlan stays. Only the plan is checked here, not the return value.
        new VoteOption(adaro, borrum, elsinore).Consider();
        Assert.Same(deal, adaro.myPlan);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(-5, false)]
    public void ConsiderPretendsWhenTheFakeDealBeatsTheCoverPlanElseRejects(int elsinoreRegard, bool pretends)
    {
        // Adaro's regard: Rowan 5, himself -1, Borrum -20, Elsinore either 0 or -5, Thorn 0.
        Day(5, -1, -20, elsinoreRegard, 0);
        // The cover plan against Borrum has strength -1 - (-20) = 19. Borrum's deal against
        // Elsinore is -20 or -15, so it can never replace the plan.
        VoteOption plan = adaro.myPlan = adaro.basePlan = new VoteOption(adaro, adaro, borrum);
        // The deal is never taken, so the return value reports only whether Adaro pretends to
        // agree. A regard of 0 for Elsinore gives true and -5 gives false.
        Assert.Equal(pretends, new VoteOption(adaro, borrum, elsinore).Consider());
        Assert.Same(plan, adaro.myPlan);
    }
}

public class PlanningRules
{
    [Fact]
    public void InitialPlanTargetsTheLowestRegardKeepingTheEarlierOnATie()
    {
        Play.Day();
        NPC adaro = Play.Npc("Adaro");
        // With Thorn out, his -20 cannot be the lowest regard.
        Play.Npc("Thorn").eliminated = true;
        adaro.affinities = new[] { 0, -1, -3, -3, -20 };
        // This is set after Play.Day, because Load resets the modifier to 0 and InitialPlan reads
        // it.
        PersistentSettings.difficultyModifier = 5;
        adaro.InitialPlan();
        // With a modifier of 5, regard for Rowan rises by 10 and regard for Borrum and Elsinore
        // rises by 5. Adaro's own entry and the entry for Thorn, who is eliminated, are left
        // alone.
        Assert.Equal(new[] { 10, -1, 2, 2, -20 }, adaro.affinities);
        // Borrum and Elsinore tie at 2, and Borrum, the earlier ID, is kept as the target.
        Assert.Equal("Borrum", adaro.myPlan.target.myName);
        Assert.Same(adaro.myPlan, adaro.basePlan);
    }

    [Theory]
    [InlineData(10, true)]
    [InlineData(-20, false)]
    public void CirculateMakesADealOnlyWhenThePartnerAgrees(int borrumRegardForAdaro, bool deal)
    {
        Play.Day();
        NPC adaro = Play.Npc("Adaro"), borrum = Play.Npc("Borrum");
        // Only Rowan, Adaro and Borrum remain.
        Play.Npc("Elsinore").eliminated = Play.Npc("Thorn").eliminated = true;
        adaro.affinities = new[] { -10, -1, 10, 0, 0 };
        borrum.affinities = new[] { -10, borrumRegardForAdaro, -1, 0, 0 };
        // Both plans are self-partnered against Rowan, with strength -1 - (-10) = 9.
        adaro.myPlan = adaro.basePlan = new VoteOption(adaro, adaro, Play.Gm.pretenders[0]);
        borrum.myPlan = borrum.basePlan = new VoteOption(borrum, borrum, Play.Gm.pretenders[0]);
        // The proposed deal is worth 10 - (-10) = 20 to Adaro. To Borrum it is worth 10 + 10 = 20
        // (above 9, so he agrees) or -20 + 10 = -10 (below 9, so he refuses). On refusal Adaro
        // stays his own partner.
        adaro.Circulate();
        Assert.Equal(deal ? "Borrum" : "Adaro", adaro.myPlan.partner.myName);
        Assert.Same(adaro.myPlan, adaro.basePlan);
    }

    [Fact]
    public void RowanIsNeverNamedAsTheTargetToHim()
    {
        Play.Day();
        Character rowan = Play.Gm.pretenders[0];
        foreach (NPC npc in Play.Gm.pretenders.OfType<NPC>())
        {
            // Rowan is made the lowest-regarded and the target of every plan. The names or picks
            // shown to him must still point at an NPC.
            npc.affinities[0] = -100;
            npc.myPlan = new VoteOption(npc, npc, rowan);
            Assert.IsAssignableFrom<NPC>(npc.FakePlan(rowan).target);
            Assert.Equal(npc.FakePlan(rowan).target.myName, npc.TellPlayer());
            Assert.IsAssignableFrom<NPC>(npc.PickLeastFavoriteNPC());
        }
    }

    [Fact]
    public void FavoriteStartsWithRowanAndLeastFavoriteSkipsTheEliminated()
    {
        Play.Day();
        NPC adaro = Play.Npc("Adaro");
        // Adaro's regard: Rowan 5, himself -1, Borrum 5, Elsinore 9, Thorn -30.
        adaro.affinities = new[] { 5, -1, 5, 9, -30 };
        Assert.Equal("Elsinore", adaro.PickFavorite().myName);
        Assert.Equal("Thorn", adaro.PickLeastFavoriteNPC().myName);
        Play.Npc("Elsinore").eliminated = Play.Npc("Thorn").eliminated = true;
        // Rowan and Borrum tie at 5 and Rowan wins, so the search starts with Rowan and keeps the
        // earlier entry on a tie.
        Assert.Equal("Rowan", adaro.PickFavorite().myName);
        // Adaro's own -1 is lower than Borrum's 5, yet Borrum is picked, so the pick skips Adaro
        // himself as well as the eliminated.
        Assert.Equal("Borrum", adaro.PickLeastFavoriteNPC().myName);
    }
}

public class ChoiceRules
{
    [Fact]
    public void VotesAnswerAlreadyPlaceboAcceptedOrRefusedAndGoBackByTheLabelsCount()
    {
        Play.Day();
        NPC adaro = Play.Npc("Adaro");
        Play.Npc("Thorn").eliminated = true;
        Character rowan = Play.Gm.pretenders[0];
        adaro.affinities = new[] { 20, -1, 0, 0, 0 };
        adaro.myPlan = adaro.basePlan = new VoteOption(adaro, adaro, rowan);
        // Adaro secretly targets Rowan, whom he likes at 20, so he answers with a cover target.
        string cover = adaro.FakePlan(rowan).target.myName;
        string menu = Play.Do("click Adaro", "next", "click 3");
        Assert.Contains("[3] Never mind.", menu);
        // With Thorn out, option 1 is taken to be Borrum and option 2 Elsinore. Proposing the
        // cover target itself draws the placebo agreement.
        string placebo = Play.Do("click " + (cover == "Borrum" ? 1 : 2));
        Assert.Contains("Adaro: Great minds think alike!", placebo);
        Assert.Contains("secretly planning to vote for Rowan", placebo);

        // The plan is reset before each proposal so that no earlier answer carries over into it.
        adaro.myPlan = adaro.basePlan = new VoteOption(adaro, adaro, Play.Npc("Elsinore"));
        adaro.affinities[3] = -10;
        // The plan against Elsinore is worth -1 - (-10) = 9. If option 1 is Borrum, Rowan's deal
        // is worth 20 - 0 = 20, and it is accepted.
        Assert.Contains("Adaro: I accept!", Play.Do("click 1", "click 1"));
        // With Rowan at -20 and Elsinore at -15, the deal is worth -20 against the plan's 14, so
        // it is declined.
        adaro.affinities[0] = -20;
        adaro.affinities[3] = -15;
        adaro.myPlan = adaro.basePlan = new VoteOption(adaro, adaro, Play.Npc("Elsinore"));
        Assert.Contains("Adaro: Alas, I must respectfully decline.", Play.Do("click 1", "click 1"));
        // Option 3 ("Never mind") goes back to the earlier menu, whose fifth entry is Farewell.
        Assert.Contains("[5] Farewell.", Play.Do("click 1", "click 3", "next"));
    }

    [Theory]
    [InlineData("affinity", 1, 0, "Hm. Fair enough.", "Reaction Even")]
    [InlineData("affinity", 2, -10, "Then we differ, Rowan.", "Reaction Down")]
    [InlineData("jury", 1, 0, "So be it.", "Reaction Even")]
    [InlineData("jury", 2, -10, "Hmph.", "Reaction Down")]
    public void AnswersChangeRegardAndPlayTheirReaction(string question, int answer, int change, string line, string reaction)
    {
        Play.Day();
        NPC adaro = Play.Npc("Adaro");
        // The answers and reaction lines compared below are those used when convoKey is 2.
        adaro.convoKey = 2;
        int before = adaro.affinities[0];
        // Only screen output printed after this point is checked.
        int from = Play.Screen.Length;
        adaro.SetTalking(1);
        adaro.OnMadeChoice(question, answer);
        string printed = Play.Screen.Substring(from);
        Assert.Contains("[TalkText] Adaro: " + line, printed);
        Assert.Contains("[" + reaction + "] plays affinityReactionUp", printed);
        // Regard for Rowan is read before the answer, so the change is the answer's effect alone:
        // answer 2 costs 10 and answer 1 costs nothing.
        Assert.Equal(before + change, adaro.affinities[0]);
    }

    [Fact]
    public void CrushTakesTheFirstPairAboveNeutralInItsOrder()
    {
        Play.Day();
        NPC adaro = Play.Npc("Adaro"), elsinore = Play.Npc("Elsinore"), thorn = Play.Npc("Thorn");
        // A regard of 6 for Adaro does not count as fond. Borrum's array stays as the scene set it
        // and must not count either, or the first message would name him.
        foreach (NPC npc in new[] { adaro, elsinore, thorn }) npc.affinities = new[] { 0, 6, 6, 6, 6 };
        adaro.SetTalking(1);
        adaro.OnMadeChoice("crush", 0);
        Assert.Contains("Nobody here is fond", Play.Get<UnityEngine.UI.Text>("TalkText").text);
        elsinore.affinities[1] = 7;
        adaro.OnMadeChoice("crush", 0);
        Assert.Contains("They say Elsinore is fond of Adaro.", Play.Get<UnityEngine.UI.Text>("TalkText").text);
        thorn.affinities[1] = 7;
        // Elsinore is still at 7, yet Thorn is named, so Thorn comes earlier in the order the
        // crush check uses.
        adaro.OnMadeChoice("crush", 0);
        Assert.Contains("They say Thorn is fond of Adaro.", Play.Get<UnityEngine.UI.Text>("TalkText").text);
    }
}

public class CouncilRules
{
    /// <summary>
    /// Plays the player's card and the first three vote cards and checks that no result shows yet.
    /// It then returns what the fourth and last card prints.
    /// </summary>
    static string RevealCards()
    {
        string printed = Play.Do("click PlayerCard", "click Vote 1/VoteCard", "click Vote 2/VoteCard", "click Vote 3/VoteCard");
        Assert.DoesNotContain("The votes are", printed);
        return Play.Do("click Vote 4/VoteCard");
    }

    [Fact]
    public void TheRevealEndsAfterThePlayerCardAndEveryPretendersCardAndATieIsDrawn()
    {
        Play.Day();
        // Two votes fall on Elsinore and two on Borrum. A regard of -100 makes each target the
        // voter's lowest.
        foreach (var (voter, target) in new[] { ("Adaro", "Elsinore"), ("Borrum", "Elsinore"), ("Elsinore", "Borrum"), ("Thorn", "Borrum") })
        {
            NPC npc = Play.Npc(voter);
            npc.affinities[Play.Npc(target).myID] = -100;
            npc.myPlan = new VoteOption(npc, npc, Play.Npc(target));
        }
        // The eighth command gives Rowan's vote to option 1. As Eliminate's option numbering
        // shows, that is the first living pretender, Adaro, so Borrum and Elsinore stay tied at
        // two each.
        Play.Do("click Elder", "next", "click 1", "click 1", "next", "next", "next", "click 1", "next");
        Assert.Contains("The Elder: The votes are tied.", RevealCards());
        string chosen = Play.Do("next");
        // Exactly one of the tied pair must be both eliminated and named by the Elder.
        Assert.Single(new[] { "Borrum", "Elsinore" }, n => Play.Npc(n).eliminated && chosen.Contains("I choose " + n + " for elimination."));
    }

    [Fact]
    public void FindWinnerGivesATiedScoreToTheLowerID()
    {
        Play.Day();
        // Every NPC regards each other NPC at 1 and Rowan at 0, so all NPC scores start equal.
        foreach (NPC npc in Play.Gm.pretenders.OfType<NPC>()) npc.affinities = new[] { 0, 1, 1, 1, 1 };
        Play.Npc("Adaro").eliminated = true;
        // Borrum, Elsinore and Thorn tie, and Borrum has the lowest ID of the three.
        Assert.Equal("Borrum", Play.Gm.FindWinner().myName);
        // Adaro is eliminated, yet raising his regard for Thorn changes the winner, so eliminated
        // pretenders' regard still counts.
        Play.Npc("Adaro").affinities[4] = 2;
        Assert.Equal("Thorn", Play.Gm.FindWinner().myName);
    }

    [Theory]
    [InlineData(2, "Split", "Long live the High King!")]
    [InlineData(1, "Thorn", "Thorn, Princess of Murkenvale no more, shall wear the Ironwood Crown.")]
    public void PickWinnerSplitsOrCrownsTheRival(int forRowan, string winner, string line)
    {
        Play.ToFinal();
        string[] council = { "Adaro", "Borrum", "Elsinore" };
        // The first forRowan council members regard Rowan at 100 and the rest at -100. Two for
        // Rowan gives a split; one lets Thorn, the rival, win.
        for (int i = 0; i < 3; i++) Play.Npc(council[i]).affinities[0] = i < forRowan ? 100 : -100;
        Play.Do("click 1", "next");
        Assert.Contains(line, Play.Do("click Council 1/VoteCard", "click Council 2/VoteCard", "click Council 3/VoteCard", "next"));
        // WhoWon.winner is what the Ending scene reads.
        Assert.Equal(winner, WhoWon.winner);
        Play.Do("next");
        Assert.Equal("Ending", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(-25, "Tomorrow, Rowan, one of us falls.")]
    [InlineData(-24, "So it comes to the two of us, Rowan.")]
    [InlineData(26, "So it comes to the two of us, Rowan.")]
    public void FinalNightTalkFollowsTheRivalsRegard(int regard, string line)
    {
        // -25 still gives the threatening line and -24 already gives the other, so the band
        // boundary lies between them.
        Assert.Contains("Thorn: " + line, Play.ToFinal(regard));
    }
}

public class LineRules
{
    [Fact]
    public void RegardBandsStartAtTheirThresholds()
    {
        Play.Day();
        foreach (NPC npc in Play.Gm.pretenders.OfType<NPC>())
        {
            foreach (int threshold in new[] { npc.hated, npc.disliked, npc.neutral, npc.liked })
            {
                // These helpers overwrite the regard entry as a side effect, so each call sets the
                // value it then reads.
                string Greeting(int regard) { npc.affinities[0] = regard; return npc.GreetingLine(); }
                // Equal lines at threshold and threshold + 1, and a different line at threshold -
                // 1, show each band includes its own threshold.
                Assert.Equal(Greeting(threshold + 1), Greeting(threshold));
                Assert.NotEqual(Greeting(threshold - 1), Greeting(threshold));
                foreach (NPC other in Play.Gm.pretenders.OfType<NPC>().Where(o => o != npc))
                {
                    string Opinion(int regard) { npc.affinities[other.myID] = regard; return npc.GetOpinion(other.myName); }
                    Assert.Equal(Opinion(threshold + 1), Opinion(threshold));
                    Assert.NotEqual(Opinion(threshold - 1), Opinion(threshold));
                }
            }
            // Asking an NPC for an opinion of himself gives the MISSING line.
            Assert.Equal("MISSING", npc.GetOpinion(npc.myName));
        }
    }
}

public class OptionRules
{
    [Theory]
    [InlineData(15, 0)]
    [InlineData(5, 1)]
    [InlineData(0, 2)]
    [InlineData(-5, 3)]
    public void DropdownAndModifierMapBothWays(int modifier, int entry)
    {
        // Scene 0 is the menu, loaded with the modifier already set, so the dropdown must show the
        // entry matching it.
        Play.Load(0, difficulty: modifier);
        Play.Do("click Options");
        Assert.Equal(entry, Play.Get<UnityEngine.UI.Dropdown>().value);
        // A different entry is selected first so that selecting the original entry is a real
        // change. For entry 3 this selects 0 and then 3.
        Play.Do("select Difficulty " + (entry + 1) % 4, "select Difficulty " + entry);
        Assert.Equal(modifier, PersistentSettings.difficultyModifier);
    }

    [Fact]
    public void FontToggleInTheDayGivesTheSizesBack()
    {
        Play.Day();
        // Escape opens the pause menu, from which Options and the font toggle are reached in the
        // Day.
        Play.Do("key Escape", "click Options", "click Dyslexic Font");
        var question = Play.Get<UnityEngine.UI.Text>("QuestionText");
        // Play.Get returns the first Text component on an object named Text.
        var resume = Play.Get<UnityEngine.UI.Text>("Text");
        Assert.Equal(("OpenDyslexic", 10, 14), (question.font.name, question.fontSize, resume.fontSize));
        Play.Do("click Dyslexic Font");
        // Toggling back restores Arial and the size of 14.
        Assert.Equal(("Arial", 14), (question.font.name, question.fontSize));
    }
}
