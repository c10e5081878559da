/*
 * Supplies another NPC's dialogue by overriding the same NPC line hooks, so a conversation can ask
 * any NPC for the same set of lines. Greeting and opinion text is chosen by testing an affinity
 * value against the hated, disliked, neutral and liked thresholds in ascending order of checks.
 * Greetings also choose between a first line and a repeat line through spokenToThisRound.
 * DisappointedLine draws from five lines at random. SetAffinityPreview writes a question into
 * RPGTalk variable slot 5 for the current manager round and convoKey.
 */
using UnityEngine;

public class Borrum : NPC
{
    // Start is called before the first frame update
    public new void Start()
    {
        // The inherited setup runs before these assignments, so the hard-coded name and the
        // policy, ideology and final-night numbers overwrite any values it or the Inspector
        // supplied.
        base.Start();
        myName = "Borrum";
        policyNum = 2;
        ideologyNum = 2;
        finalNightNum = 2;
    }

    public override string GreetingLine()
    {
        // Greeting text always depends on the affinity in slot 0, never on the target of a later
        // question.
        int friendship = affinities[0]; // All NPCs have Rowan at affinities[0]

        // The first strict less-than test that passes chooses the band. A value exactly at a
        // threshold therefore belongs to the band above it: friendship equal to hated skips this
        // branch and is then compared with disliked.
        if (friendship < hated)
        {
            // The first line is used until spokenToThisRound is set, and the second line after
            // that.
            if (!spokenToThisRound) return "You're on thin sodding ice, <i>pal</i>.";
            else return "Och. You're not unlike the clapper, lad-- I just can't seem to be rid of you.";
        }

        else if (friendship < disliked)
        {
            if (!spokenToThisRound) return "You've got a devious look on your face today. Pleased with ourselves, are we?";
            else return "Well, well. Look who's back for more.";
        }

        else if (friendship < neutral)
        {
            if (!spokenToThisRound) return "Somethin' on your mind, pal?";
            else return "Eh?";
        }

        else if (friendship < liked)
        {
            if (!spokenToThisRound) return "Hullo, hullo. Mind if I pick that big brain of yours?";
            else return "You look just like this prince I spoke with only a few minutes past. Uncanny.";
        }

        else
        {
            // Only values at or above liked get here.
            if (!spokenToThisRound) return "Ho, my friend! What clever scheme have you cooked up for today?";
            else return "Couldn't get enough, eh?";
        }
        
    }

    public override string ProposalLine()
    {
        // The inherited TellPlayer result is concatenated in as the proposed target's name, so
        // whatever string it returns appears verbatim.
        return "I'm thinkin' " + TellPlayer() + ". That work for you?";
    }

    public override string ProposalAcceptedLine()
    {
        return "Glad to hear it, friend.";
    }

    public override string ProposalRejectedLine()
    {
        return "Shame.";
    }

    public override string VotePromptLine()
    {
        return "Don't be shy.";
    }

    public override string VoteAcceptedLine()
    {
        return "Aye, why not? Sounds like a good time.";
    }

    public override string VoteRejectedLine()
    {
        return "Nah, pal, I like them more than I like you. Kidding! Kidding. But no.";
    }

    public override string AlreadyVotingLine()
    {
        return "You read my mind, friend.";
    }

    public override string OpinionPromptLine()
    {
        return "Shoot.";
    }

    public override string GetOpinion(string target)
    {
        // The target string is resolved to a character, and that character's myID selects its
        // entry in affinities. The lookup happens before any name test, so it runs even for names
        // that have no lines here.
        int friendship = affinities[gm.FindByName(target).myID];

        // Targets are matched by exact, case-sensitive string equality against the three other
        // characters' names.
        if (target == "Adaro")
        {
            if (friendship < hated)
            {
                return "Elitist prick. He hasn't the foggiest what the common folk of Under-Sky face, and he couldn't make it more plain that he doesn't intend to find out. Hrm, those Serpent's Head fellows have the right idea over there.";
            }

            else if (friendship < disliked)
            {
                return "Why in all the hells did he make such a point of wearing a sword to the High Conclave? I get that he fancies himself a bit of a swashbuckler, but I swear...";
             }

             else if (friendship < neutral)
             {
                return "Even his words swagger. It's mesmerizing. I can't make up my mind if he's a born leader or a conceited idiot. Perhaps both.";
             }
             
             else if (friendship < liked)
             {
                return "The spitting likeness of a crown prince. It's hard to resist being drawn in by it all, isn't it? Well, I've given up trying, Blight take me.";
             }
             
             else
             {
                return "My first impression was that he's a bit of a ponce. I still think he's a bit of a ponce, but he's a ponce that I trust. Damn fine fellow.";
             }
        }

        else if (target == "Thorn")
        {
             if (friendship < hated)
             {
                return "Ach, I wish I could just call her a simpleton. But she's a touch too malicious for that. Remind me to never pay Murkenvale a visit, if that's the kind of folk they produce.";
             }

             else if (friendship < disliked)
             {
                return "Not the brightest, is she? I don't mean to be unkind. I'm sure she's perfectly good at whatever she does. Clearly, it ain't politics.";
             }

             else if (friendship < neutral)
             {
                return "You tell me, pal. I can hardly get a word out of her.";
             }
             
             else if (friendship < liked)
             {
                return "She's a no-nonsense gal. I like that.";
             }
             
             else
             {
                return "Oho! Two peas in a pod, she and I. None of the posturing and preening that I've seen from the others-- she is who she is, and I admire that. Blight, she's the sister I never had. Don't tell my sister.";
             }
        }

        else if (target == "Elsinore")
        {
            if (friendship < hated)
            {
                return "If I didn't drink already, I'd have to take up the habit just to make it through a conversation with that preening brat. Blight, if the crown lands on her empty little head, I may take a little holiday to the Arboreal City just to jump from the highest bough.";
            }

            else if (friendship < disliked)
            {
                return "Ach, she can't make up her bloody mind about whether to act like she's my mother or my sister. Whichever it is, I don't like it.";
             }

             else if (friendship < neutral)
             {
                return "A little wisp of a thing, ain't she? I half expect a gust of wind to steal her away before I ever figure what she's about.";
             }
             
             else if (friendship < liked)
             {
                return "Blight, she would be so easy to mock, prissy little princess that she is. It's a shame I like her. She's brighter than she lets on, you know.";
             }
             
             else
             {
                return "That doe's a gem. We were both weaned on all the pomp and artifice of royalty, she and I, but by some miracle she's endured the pressure without resorting to drink. Really a lovely soul once she's let her guard down.";
             }
        }

        // Returned for any name not matched above, such as "Borrum" himself or a name written in
        // different case.
        return "MISSING";
    }

    public override string BackToGreetLine()
    {
        return "Aye, that's that.";
    }

    public override string BackToOpinionLine()
    {
        return "Eh?";
    }

    public override string GoodbyeLine()
    {
        return "'Til next time, then.";
    }

    public override string DisappointedLine()
    {
        // The integer overload of Random.Range never returns 6, so the value is 1 to 5 with each
        // line equally likely. A roll of 5 falls to the last else.
        int rand = Random.Range(1,6);

        if (rand == 1) return "Dammit.";
        else if (rand == 2) return "Shame.";
        else if (rand == 3) return "Ach, come on.";
        else if (rand == 4) return "Damn.";
        else return "Well, that's unfortunate.";
    }

    public override void SetAffinityPreview()
    {
        // The round picks the case and convoKey picks the question. Round 3 has only a convoKey 1
        // entry, so round 3 with convoKey 2 writes nothing and slot 5 keeps its previous text.
        switch (gm.roundNum)
            {
                case 1:
                    if (convoKey == 1) myTalk.variables[5].variableValue = "What are your thoughts on the secession of the Hinterlands?";
                    else if (convoKey == 2) myTalk.variables[5].variableValue = "I was fortunate enough to visit Rivermoon once, when I was younger.";
                    break;
                case 2:
                    if (convoKey == 1) myTalk.variables[5].variableValue = "As Murkenvale's closest neighbor, are you concerned about the Blight?";
                    else if (convoKey == 2) myTalk.variables[5].variableValue = "I've heard that the Lifeblood has become polluted of late.";
                    break;
                case 3:
                    if (convoKey == 1) myTalk.variables[5].variableValue = "It is said in my country that any taste, no matter how depraved, can be indulged in Rivermoon.";
                    break;
                // Any round number without a case leaves slot 5 unchanged.
                default:
                    break;
            }
    }
}
