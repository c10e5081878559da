using UnityEngine;

public class Elsinore : NPC {
	
	// overridden start, sets policy&ideology
	public void Start () {
		base.Start ();
		myName = "Elsinore";
		policyNum = 2;
		ideologyNum = 2;
	}

	// based on affinity
	public override string GreetingLine () {
		// affinities[0] is this NPC's regard for Rowan; the bands are checked from lowest up, so
		// each branch covers [previous threshold, next threshold).
		int descendRange = this.affinities [0];
		if (descendRange < hated) {
			// A first visit this round gets the longer line; later visits get a short one.
			if (!spokenToThisRound) {
				return "<i>Tsch</i>. What fresh insult have you come to deliver, Rowan?";
			} else {
				return "Good heavens, what do you want this time?";
			}
		} else if (descendRange < disliked) {
			if (!spokenToThisRound) {
				return "To the point, if you please, and quickly. There's no sense in wasting my time, nor yours.";
			} else {
				return "Back again?";
			}
		} else if (descendRange < neutral) {
			if (!spokenToThisRound) {
				return "Blessings of the Goodmother be upon you.";
			} else {
				return "Blessings.";
			}
		} else if (descendRange < liked) {
			if (!spokenToThisRound) {
				return "Blessings, Rowan. How can I help you?";
			} else {
				return "Has something changed?";
			}
		} else {
			if (!spokenToThisRound) {
				return "Oh, Rowan! How does the day find you, dear friend?";
			} else {
				return "Blessings upon you, Rowan.";
			}
		}
	}

	// sets local branch text for player to Elsinore
	public override string ProposalLine () {
		return "I shall continue to reflect, but for the moment I have resolved to cast my vote against " + base.TellPlayer () + ". Will you join me, Rowan?";
	}

	// sets local branch text for Elsinore when the player agrees to vote against selectedpretender
	public override string ProposalAcceptedLine () {
		return "Wonderful. I knew I could rely on you, dear.";
	}

	// sets local branch text for Elsinore when the player doesn't agree to vote against selectedpretender
	public override string ProposalRejectedLine () {
		return "Oh! Very well, then.";
	}

	// sets local branch text for Right Win selection
	public override string VotePromptLine () {
		return "Speak your mind.";
	}

	// sets local branch text for voting accepted starter
	public override string VoteAcceptedLine () {
		return "Yes, I can do that. Mother forgive me.";
	}

	// sets local branch text for voting rejected starter
	public override string VoteRejectedLine () {
		return "Ooh... I don't think so.";
	}

	// sets local branch text for telling player you're already voting for selectedpretender
	public override string AlreadyVotingLine () {
		return "Yes, that's the plan, Rowan.";
	}

	// sets local branch text for right wing opinion
	public override string OpinionPromptLine () {
		return "Mm-hmm? Go on.";
	}

	// sets local branch text for right wing opinion
	public override string GetOpinion (string target) {
		var targetNPC = gm.FindByName (target);
		// The opinion uses this NPC's regard for the named pretender, indexed by its myID.
		int descendRange = this.affinities[targetNPC.myID];
		// Only Adaro, Thorn and Borrum have lines; any other name falls through to the placeholder
		// below.
		if (target == "Adaro") {
			if (descendRange < hated) {
				return "Let me make myself perfectly clear on Adaro. Under no circumstances whatsoever should he be allowed to attain the High Kingship.";
			} else if (descendRange < disliked) {
				return "It's quite obvious that he thinks he's the Mother's gift to all creatures, women especially. I beg to differ.";
			} else if (descendRange < neutral) {
				return "I must give him points for confidence, at least. Beyond that, we shall have to see.";
			} else if (descendRange < liked) {
				return "He's a bold fellow and he certainly knows what he wants. I can respect that.";
			} else {
				return "Adaro, the dashing leopard prince of Eveningstar... he's a vision, isn't he? When folk picture a young High King, he must be what they imagine. I can scarce untangle my tongue for him, but... he and I, we both understand the true weight of leadership. We have that bond.";
			}
		} else if (target == "Thorn") {
			if (descendRange < hated) {
				return "Oh, Mother above! I wouldn't trust that bumpkin to find the dull end of a needle, let alone wear the Ironwood Crown.";
			} else if (descendRange < disliked) {
				return "Poor thing. She's clearly not cut out for politics. I truly wonder what kind of place Murkenvale is, producing a representative like her.";
			} else if (descendRange < neutral) {
				return "She's really got a way with words, hasn't she? I jest, of course.";
			} else if (descendRange < liked) {
				return "I do believe we're getting along. It's nice to have another woman's perspective here, even if it <i>is</i> largely conveyed through grunts and grimaces.";
			} else {
				return "I've become quite charmed by her, really. Though we certainly have our differences when it comes to disposition, I rather adore her directness. I find it... refreshing.";
			}
		} else if (target == "Borrum") {
			if (descendRange < hated) {
				return "He's a fat oaf. Oh! Excuse me. I disagree strongly with his idea of governance. That's what I meant to say.";
			} else if (descendRange < disliked) {
				return "I feel that we haven't very much in common, sadly. His administrative philosophy seems as loose as his manners.";
			} else if (descendRange < neutral) {
				return "That remains to be seen. He certainly has some... interesting ideas.";
			} else if (descendRange < liked) {
				return "Favorable, I should say. I think he's a bit of an acquired taste, but there's a practical wit about him that I've warmed to.";
			} else {
				return "Oh, Borrum! He's a barrel of laughs, really-- to borrow a quaint expression of his. Deceptively shrewd, too. We've made a plan to have some drinks and watch the stars from the tower tonight, if you'd care to join.";
			}
		}
		return "MISSING";
	}

	// sets local branch text for player returning to initial Right Wing greeting menu
	public override string BackToGreetLine () {
		return "I see.";
	}

	// sets local branch talk for going back to an opinion from bothersome
	public override string BackToOpinionLine () {
		return "Oh, yes?";
	}

	// sets local branch text for goodbye
	public override string GoodbyeLine () {
		return "May She watch over you.";
	}

	// sets local branch talk for disappointment
	public override string DisappointedLine () {
		// Random.Range with ints excludes the upper bound, so rand is 1 to 5 and each line has an
		// equal chance.
		int rand = Random.Range (1, 6);
		if (rand == 1) {
			return "Oh, mercy.";
		} else if (rand == 2) {
			return "Oh dear.";
		} else if (rand == 3) {
			return "Ah. I see.";
		} else if (rand == 4) {
			return "How unfortunate.";
		} else {
			return "So be it.";
		}
	}

	/// <summary>
	/// Writes the topic line for the affinity conversation into variables[5], chosen by round and
	/// convoKey; combinations with no case leave the previous value in place.
	/// </summary>
	public override void SetAffinityPreview () {
		if (gm.roundNum == 1) {
			if (convoKey == 1) {
				myTalk.variables [5].variableValue = "The legendary Arboreal City-- is it you who rules it?";
			} else if (convoKey == 2) {
				myTalk.variables [5].variableValue = "Truly tragic, the circumstances that have brought us here.";
			}
		} else if (gm.roundNum == 2) {
			if (convoKey == 1) {
				myTalk.variables [5].variableValue = "I noticed that you introduced yourself yesterday as 'Second Light', not as Princess.";
			} else if (convoKey == 2) {
				myTalk.variables [5].variableValue = "Your mother's largesse is spoken of even in Windy Moor.";
			}
		} else if (gm.roundNum == 3) {
			if (convoKey == 1) {
				myTalk.variables [5].variableValue = "Do you ever have doubts about all this Goodmother business?";
			}
		}
	}
}
