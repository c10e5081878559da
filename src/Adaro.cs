/*
 * Supplies one NPC's dialogue strings by overriding the NPC line hooks, each returning the text
 * for one step of a conversation. Greeting and opinion lines are picked by testing an affinity
 * value against the hated, disliked, neutral and liked thresholds in that order. Greeting lines
 * are further split by whether spokenToThisRound is already set. SetAffinityPreview does not
 * return text. It writes a question into RPGTalk variable slot 5, chosen by the manager's roundNum
 * and convoKey. DisappointedLine draws one of five lines at random.
 */
using UnityEngine;

public class Adaro : NPC
{
    // Start is called before the first frame update
    public new void Start()
    {
        // Runs the inherited setup first, so the name and numbers assigned after it replace
        // whatever it or the Inspector left in those fields.
        base.Start();
        myName = "Adaro";
        policyNum = 2;
        personalNum = 2;
    }

    public override string GreetingLine()
    {
        // Greetings always read the fixed slot 0, unlike GetOpinion, which indexes by the target's
        // myID.
        int friendship = affinities[0]; // All NPCs have Rowan at affinities[0]

        // Each test uses strict less-than, and the first one that passes picks the band, so a
        // value equal to a threshold moves on to the next test. For example, friendship equal to
        // disliked fails the first two tests and, if it is below neutral, gets the third pair of
        // lines.
        if (friendship < hated)
        {
            // Each band pairs a first-meeting line with a shorter repeat, which is used once
            // spokenToThisRound is true.
            if (!spokenToThisRound) return "Choose your words carefully today, Prince.";
            else return "Indecisive little fellow, aren't you?";
        }

        else if (friendship < disliked)
        {
            if (!spokenToThisRound) return "Go on, out with it.";
            else return "I would advise you to cut to the chase this time.";
        }

        else if (friendship < neutral)
        {
            if (!spokenToThisRound) return "What is it that you wish to discuss, Rowan of Windy Moor?";
            else return "Yes?";
        }

        else if (friendship < liked)
        {
            if (!spokenToThisRound) return "I believe we can come to an arrangement that will benefit us both.";
            else return "Hello again.";
        }

        else
        {
            // Reached only when friendship is at least liked, because every lower test failed.
            if (!spokenToThisRound) return "Ah, there you are, my friend. If we are of the same mind, then I think our course of action today is clear, is it not?";
            else return "<i>[Adaro greets you with a wink that is anything but clandestine.]</i>";
        }
        
    }

    public override string ProposalLine()
    {
        // The target's name comes from the inherited TellPlayer call and is spliced into the
        // middle of the sentence.
        return "I believe it is time for " + TellPlayer() + " to go. Can I count on you?";
    }

    public override string ProposalAcceptedLine()
    {
        return "Aha! Excellent.";
    }

    public override string ProposalRejectedLine()
    {
        return "Well, perhaps we can figure something else out, then.";
    }

    public override string VotePromptLine()
    {
        return "Ha! Against whom shall we conspire?";
    }

    public override string VoteAcceptedLine()
    {
        return "I accept! Best keep your word, Prince Rowan, for I shall not abide deceit.";
    }

    public override string VoteRejectedLine()
    {
        return "Alas, I must respectfully decline.";
    }

    public override string AlreadyVotingLine()
    {
        return "Great minds think alike!";
    }

    public override string OpinionPromptLine()
    {
        return "Very well. Upon whom shall we speak?";
    }

    public override string GetOpinion(string target)
    {
        // The affinity is looked up through the found character's myID before the name is checked,
        // so FindByName runs for every target passed in.
        int friendship = affinities[gm.FindByName(target).myID];

        // Names are compared exactly and case-sensitively. A matched name then walks the same
        // threshold ladder as GreetingLine.
        if (target == "Thorn")
        {
             if (friendship < hated)
             {
                return "I remain at a loss as to why that backwoods churl is still here. This is the High Conclave, for Diarchs' sake; matters of state are at hand, yet she continues to behave as if we're merely rubbing elbows around a hunter's pot.";
             }

             else if (friendship < disliked)
             {
                return "She's clearly out of her element here. I almost pity her, really.";
             }

             else if (friendship < neutral)
             {
                return "Hard to get any sort of read on her, to be frank. If I manage to muster a full sentence from her before I die, it will have been a life well lived.";
             }
             
             else if (friendship < liked)
             {
                return "I'll admit that I was a bit put off by her temperament at first, but she seems to have her wits about her, really. Just not much of a talker.";
             }
             
             else
             {
                return "Thorn has... quite grown on me. I rather look forward to having her as an advisor, if she'd be willing.";
             }
        }

        else if (target == "Borrum")
        {
            if (friendship < hated)
            {
                return "Do you jest? That coarse, leering oaf? Gah, he makes my skin crawl.";
            }

            else if (friendship < disliked)
            {
                return "It's nothing personal, really, but there's just something rather <i>off</i> about Borrum, don't you agree? I can't quite bring myself to trust him.";
             }

             else if (friendship < neutral)
             {
                return "Oh, I don't know. I'm not sure if we quite need another drunk for a High King, but he's pleasant enough.";
             }
             
             else if (friendship < liked)
             {
                return "I suppose he's rather disarming. I feel as if I could have a drink or three with him, at least.";
             }
             
             else
             {
                return "Ha! That chunky little furball? I've comprehensively enjoyed his company these past few days, the boisterous sot.";
             }
        }

        else if (target == "Elsinore")
        {
            if (friendship < hated)
            {
                return "Mark my words, long-ears, don't trust that fickle creature for a second. She's the worst kind of woman-- she'll draw you close with-- with bashful smiles and soft words, use you, and discard you like so much chaff.";
            }

            else if (friendship < disliked)
            {
                return "I'm beginning to think that there isn't much of anything behind those big, vacuous eyes of hers after all.";
             }

             else if (friendship < neutral)
             {
                return "That's a good question, really. I'm still trying to puzzle out whether that naive idealism of hers is an act or not.";
             }
             
             else if (friendship < liked)
             {
                return "She seems rather clever. I'm quite enjoying matching wits with her thus far.";
             }
             
             else
             {
                return "Diarchs above, that doe is everything a High Queen should be. Gentle yet firm, passionate yet pragmatic... I suppose I sound rather smitten, ha!";
             }
        }

        // Any other name, including this character's own, falls through to this placeholder.
        return "MISSING";
    }

    public override string BackToGreetLine()
    {
        return "To other business, then.";
    }

    public override string BackToOpinionLine()
    {
        return "Yes?";
    }

    public override string GoodbyeLine()
    {
        return "We shall speak again soon.";
    }

    public override string DisappointedLine()
    {
        // Unity's integer Random.Range excludes its upper bound, so the value runs from 1 to 5.
        // Each line has a one-in-five chance, and a 5 reaches the final else.
        int rand = Random.Range(1,6);

        if (rand == 1) return "How disappointing.";
        else if (rand == 2) return "A mistake.";
        else if (rand == 3) return "Tsk, tsk.";
        else if (rand == 4) return "Pathetic.";
        else return "A fool's gambit.";
    }

    public override void SetAffinityPreview()
    {
        // Only the round and convoKey pairs listed below write slot 5. Any other pair leaves the
        // slot holding its last value; round 2 with convoKey 2, for example, changes nothing.
        switch (gm.roundNum)
            {
                case 1:
                    if (convoKey == 1) myTalk.variables[5].variableValue = "What are your thoughts on the situation in the Hinterlands?";
                    else if (convoKey == 2) myTalk.variables[5].variableValue = "I understand your kingdom is struggling with an insurgent element of late.";
                    break;
                case 2:
                    if (convoKey == 1) myTalk.variables[5].variableValue = "Do you know how to use that sword of yours, or is it just for show?";
                    break;
                case 3:
                    if (convoKey == 1) myTalk.variables[5].variableValue = "I've heard stories about your father...";
                    else if (convoKey == 2) myTalk.variables[5].variableValue = "If I may ask, how did you get that scar?";
                    break;
                // Rounds outside 1 to 3 leave the variable untouched.
                default:
                    break;
            }
    }
}
