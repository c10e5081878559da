using UnityEngine;

public class Thorn : NPC {

	// overridden start, sets policy&personal
	public void Start () {
		base.Start ();
		myName = "Thorn";
		policyNum = 2;
		personalNum = 2;
	}

	// based on affinity
	public override string GreetingLine () {
		// Same banding as the other pretenders: affinities[0] is regard for Rowan, checked from
		// hated upward.
		int descendRange = this.affinities [0];
		if (descendRange < hated) {
			if (!spokenToThisRound) {
				return "Not interested."; 
			} else {
				return "Back off.";
			}
		} else if (descendRange < disliked) {
			if (!spokenToThisRound) {
				return "What?"; 
			} else {
				return "What now?";
			}
		} else if (descendRange < neutral) {
			if (!spokenToThisRound) {
				return "Aye?"; 
			} else {
				return "Aye, what?";
			}
		} else if (descendRange < liked) {
			if (!spokenToThisRound) {
				return "Aye, Rowan?"; 
			} else {
				return "Got something else?";
			}
		} else {
			if (!spokenToThisRound) {
				return "Hey. What're you thinking for today?"; 
			} else {
				return "Anything new?";
			}
		}
	}

	// sets local branch text for player to Thorn
	public override string ProposalLine () {
		return "I'm voting " + base.TellPlayer () + ".";
	}

	// sets local branch text for Thorn when the player agrees to vote against selectedpretender
	public override string ProposalAcceptedLine () {
		return "Good.";
	}

	// sets local branch text for Thorn when the player doesn't agree to vote against selectedpretender
	public override string ProposalRejectedLine () {
		return "...";
	}

	// sets local branch text for Right Win selection
	public override string VotePromptLine () {
		return "Aye, who've you got?";
	}

	// sets local branch text for voting accepted starter
	public override string VoteAcceptedLine () {
		return "Sure. I'm in.";
	}

	// sets local branch text for voting rejected starter
	public override string VoteRejectedLine () {
		return "No. Sorry.";
	}

	// sets local branch text for telling player you're already voting for selectedpretender
	public override string AlreadyVotingLine () {
		return "Already planning to.";
	}

	// sets local branch text for right wing opinion
	public override string OpinionPromptLine () {
		return "Who?";
	}

	// sets local branch text for right wing opinion
	public override string GetOpinion (string target) {
		var targetNPC = gm.FindByName (target);
		// Regard for the named pretender, indexed by its myID.
		int descendRange = this.affinities[targetNPC.myID];
		// Only Adaro, Borrum and Elsinore have lines; other names reach the placeholder.
		if (target == "Adaro") {
			if (descendRange < hated) {
				return "I want him gone. By vote or knife.";
			} else if (descendRange < disliked) {
				return "Ugh. Struts around like he's already High King.";
			} else if (descendRange < neutral) {
				return "Meh. He's a lot.";
			} else if (descendRange < liked) {
				return "Charming bastard. Hmph.";
			} else {
				return "I... er... we've been getting along. I-- ahem-- I like him.";
			}
		} else if (target == "Borrum") {
			if (descendRange < hated) {
				return "Borrum is an idiot.";
			} else if (descendRange < disliked) {
				return "Bit of a fool.";
			} else if (descendRange < neutral) {
				return "Hard to say.";
			} else if (descendRange < liked) {
				return "Fine. Not as uptight as the rest of you lot.";
			} else {
				return "Solid fellow. He's a friend.";
			}
		} else if (target == "Elsinore") {
			if (descendRange < hated) {
				return "I'm going to murder her. Politically.";
			} else if (descendRange < disliked) {
				return "I don't like the way she bats her eyes at me.";
			} else if (descendRange < neutral) {
				return "Don't know anything about her.";
			} else if (descendRange < liked) {
				return "She's all right.";
			} else {
				return "She'd make a good High Queen. Easy on the eyes too.";
			}
		}
		return "MISSING";
	}

	// sets local branch text for player returning to initial Right Wing greeting menu
	public override string BackToGreetLine () {
		return "All right.";
	}

	// sets local branch talk for going back to an opinion from bothersome
	public override string BackToOpinionLine () {
		return "...";
	}

	// sets local branch text for goodbye
	public override string GoodbyeLine () {
		return "Mhm.";
	}

	// sets local branch talk for disappointment
	public override string DisappointedLine () {
		// rand is 1 to 5, the upper bound of int Random.Range being exclusive.
		int rand = Random.Range (1, 6);
		if (rand == 1) {
			return "Hmph.";
		} else if (rand == 2) {
			return "What?";
		} else if (rand == 3) {
			return "Ugh.";
		} else if (rand == 4) {
			return "Liar.";
		} else {
			return "You--";
		}
	}

	/// <summary>
	/// Fills variables[5] by round and convoKey; round 2 has only one topic, so other keys set
	/// nothing.
	/// </summary>
	public override void SetAffinityPreview () {
		if (gm.roundNum == 1) {
			if (convoKey == 1) {
				myTalk.variables [5].variableValue = "Tell me about the Blight-- it must be a great concern to you.";
			} else if (convoKey == 2) {
				myTalk.variables [5].variableValue = "I must ask, is it true that there is an entire hidden kingdom below Murkenvale?";
			}
		} else if (gm.roundNum == 2) {
			if (convoKey == 1) {
				myTalk.variables [5].variableValue = "Why does Murkenvale not profess a state religion?";
			}
		} else if (gm.roundNum == 3) {
			if (convoKey == 1) {
				myTalk.variables [5].variableValue = "I grew up on stories of the Wardens of Murkenvale.";
			} else if (convoKey == 2) {
				myTalk.variables [5].variableValue = "You’ve hardly seemed enthused to be here. Do you not want to be High Queen?";
			}
		}
	}
}
