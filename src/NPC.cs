/*
 * Runs one rival claimant's side of the dialogue and its voting plan. Menu choices come back
 * through OnMadeChoice as a choice-set id and a button index. That handler fills myTalk.variables
 * with line keys and names, then starts the next talk by its start and end labels. The vote plan
 * is built by InitialPlan and then improved by Circulate, and both set myPlan and basePlan.
 * VoteOption.Consider later changes myPlan when this character accepts a deal. affinities is
 * indexed by pretender myID, and slot 0 is the player. FakePlan and TellPlayer give the player a
 * cover target when the real target is the player.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NPC : Character
{
	/// <summary>
	/// Talk assets chosen by SetTalking: index 0 holds the greeting, menu and vote talks, and index
	/// 1 holds the affinity conversations.
	/// </summary>
	public TextAsset[] myText;
	/// <summary>
	/// Number of round-1 conversation variants PickConvo can draw from; ideologyNum and personalNum
	/// serve rounds 2 and 3.
	/// </summary>
	protected int policyNum = 1;
	protected int ideologyNum = 1;
	protected int personalNum = 1;
	[HideInInspector]
	public int finalNightNum = 1;
	[HideInInspector]
	public bool spokenToThisRound;
	[HideInInspector]
	public bool convoThisRound;
	[HideInInspector]
	public int hated = -24;
	[HideInInspector]
	public int disliked = -4;
	/// <summary>
	/// Threshold the crush choice compares against: an affinity strictly above it counts as a
	/// crush.
	/// </summary>
	[HideInInspector]
	public int neutral = 6;
	[HideInInspector]
	public int liked = 26;
	/// <summary>
	/// Opinion of each pretender, indexed by myID; slot 0 is the player, and difficulty and
	/// conversation choices adjust it.
	/// </summary>
	public int[] affinities;

	[HideInInspector]
	public VoteOption basePlan;
	[HideInInspector]
	public VoteOption myPlan;
	[HideInInspector]
	public int convoKey;

	public void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Must run before NewTalk so the talk reads this NPC's text asset; it also marks the NPC as
	/// spoken to this round.
	/// </summary>
	public void SetTalking(int index)
	{
		myTalk.scrambleButtons = false;
		myTalk.currentNPC = this;
		myTalk.speaker = myName;
		spokenToThisRound = true;
		myTalk.txtToParse = myText[index];
	}
	
	public virtual void Greet()
	{
		// The named first-meeting talk plays only once per round 1, because SetTalking sets
		// spokenToThisRound and later greets take the generic path.
		if (gm.roundNum == 1 && !spokenToThisRound && affinities.Length > 0)
		{
			SetTalking(0);
			CheckAffLine();
			// Clearing the callback keeps an earlier end-of-talk action, such as ConvoEnded or
			// StartFinalMorning, from firing again.
			myTalk.callback = null;
			myTalk.NewTalk(myName + "-first-start", myName + "-first-end");
		}
		else
		{
			//Set the first line of the convo to a random greeting.
			myTalk.variables[0].variableValue = GreetingLine();
			DoGreet();
		}
	}

	public void DoGreet()
	{
		SetTalking(0);
		CheckAffLine();
		myTalk.callback = null;
		myTalk.NewTalk("greet-start", "greet-end");
	}

	public virtual void OnMadeChoice(string id, int num)
	{
		switch (id)
		{
			case "propose":
				switch (num)
				{
					case 0:
						// The proposal has the player as partner and targets the name this NPC
						// tells the player, which may be the cover target. Consider may replace
						// myPlan, and the accepted line follows either way.
						VoteOption proposal = new VoteOption(this, gm.pretenders[0], gm.FindByName(TellPlayer()));
						proposal.Consider();
						ProposalAccepted();
						break;
					case 1:
						AskVote();
						break;
					case 2:
						ProposalRejected();
						break;
				}
				break;
			case "opinion":
				switch (num)
				{
					case 0:
						BackToOpinion();
						break;
					case 1:
						BackToGreet();
						break;
				}
				break;
			case "considered":
				switch (num)
				{
					case 0:
						BackToVote();
						break;
					case 1:
						BackToGreet();
						break;
				}
				break;
			case "home":
				switch (num)
				{
					case 0:
						ProposeVote();
						break;
					case 1:
						AskOpinion();
						break;
					case 2:
						AskVote();
						break;
					case 3:
						SetTalking(1);
						convoThisRound = true;
						// Label from round and convoKey, e.g. round 2 with convoKey 1 gives
						// "aff-2x1-start".
						string toPlay = gm.roundNum + "x" + convoKey;
						myTalk.NewTalk("aff-" + toPlay + "-start", "aff-" + toPlay + "-end");
						break;
					case 4:
						Goodbye();
						break;
				}
				break;
			case "opinions":
				// The back button's index is the first character of the current start label, e.g.
				// "3-opinions-start" gives 3. Only one character is read, so the count must be a
				// single digit.
				int.TryParse(myTalk.lineToStart.Substring(0, 1), out int startToBack);
				if (num == startToBack)
				{
					BackToGreet();
					break;
				}
				else if (num == 0)
				{
					// Buttons 0 to 2 map to name slots 1 to 3, filled in pretender order by
					// AskOpinion or BackToOpinion.
					myTalk.variables[0].variableValue = GetOpinion(myTalk.variables[1].variableValue);
				}
				else if (num == 1)
				{
					myTalk.variables[0].variableValue = GetOpinion(myTalk.variables[2].variableValue);
				}
				else if (num == 2)
				{
					myTalk.variables[0].variableValue = GetOpinion(myTalk.variables[3].variableValue);
				}
				myTalk.NewTalk("opinion-start", "opinion-end");
				break;
			case "votes":
				int.TryParse(myTalk.lineToStart.Substring(0, 1), out int votesBack);
				if (num == votesBack)
				{
					BackToGreet();
					break;
				}
				else
				{
					NPC pick = new NPC(); //Dummy variable to avoid compiler complaining, it's always properly set or overwritten.
					if (num == 0)
					{
						pick = gm.FindByName(myTalk.variables[1].variableValue) as NPC;
					}
					else if (num == 1)
					{
						pick = gm.FindByName(myTalk.variables[2].variableValue) as NPC;
					}
					else if (num == 2)
					{
						pick = gm.FindByName(myTalk.variables[3].variableValue) as NPC;
					}
					// This branch handles a pick that is either the real target or the cover
					// target from FakePlan.
					if (pick.myID == this.myPlan.target.myID || pick.myID == this.FakePlan(gm.pretenders[0]).target.myID)
					{
						if (pick.myID == this.myPlan.target.myID)
						{
							myTalk.variables[0].variableValue = AlreadyVotingLine();
							VoteOption replacement = new VoteOption(this, gm.pretenders[0], pick);
							// Consider may swap myPlan for this same target with the player as
							// partner, if that scores above basePlan.
							if (replacement.Consider())
							{
								Debug.Log(myName + " was already planning to vote for " + pick.myName + ", and additionally now plans to <b>partner</b> with Rowan on this vote.");
							}
							else
							{
								Debug.Log(myName + " was already planning to vote for " + pick.myName + ".");
							}
						}
						else if (this.myPlan.target.myID == 0)
						{
							myTalk.variables[0].variableValue = AlreadyVotingLine();
							VoteOption placebo = new VoteOption(this, gm.pretenders[0], pick);
							VoteOption secretPlan = myPlan;
							placebo.Consider(); //This vote does nothing, it doesn't matter if Rowan is convinced here.
							myPlan = secretPlan;
							Debug.Log(myName + ", secretly planning to vote for Rowan, pretends to have already been planning to vote for " + pick.myName + ".");
						}
						else
						{
							VoteOption toConsider = new VoteOption(this, gm.pretenders[0], pick);
							if (toConsider.Consider())
							{
								myTalk.variables[0].variableValue = VoteAcceptedLine();
							}
							else
							{
								myTalk.variables[0].variableValue = VoteRejectedLine();
							}
						}
					}
					else
					{
						VoteOption toConsider = new VoteOption(this, gm.pretenders[0], pick);
						if (toConsider.Consider())
						{
							myTalk.variables[0].variableValue = VoteAcceptedLine();
						}
						else
						{
							myTalk.variables[0].variableValue = VoteRejectedLine();
						}
					}


				}
				myTalk.NewTalk("considered-start", "considered-end");
				break;
			case "jury":
				if (num == 0)
				{
					// Button 0 raises the player's standing by gm.affinityConvo, button 2 lowers
					// it, and button 1 leaves it unchanged.
					this.affinities[0] += gm.affinityConvo;
					myTalk.NewTalk("jury-1a-start", "jury-1a-end");
				}
				else if (num == 1)
				{
					myTalk.NewTalk("jury-1b-start", "jury-1b-end");
				}
				else if (num == 2)
				{
					this.affinities[0] -= gm.affinityConvo;
					myTalk.NewTalk("jury-1c-start", "jury-1c-end");
				}

				if (gm.doAffinityReactions)
				{
					// The reaction object is indexed by the button number, so affinityReactionObj
					// needs an entry for every button offered.
					gm.affinityReactionObj[num].GetComponent<Animator>().Play("affinityReactionUp");
				}
				break;
			case "affinity":
				string answerToPlay = gm.roundNum + "x" + convoKey;
				if (num == 0)
				{
					this.affinities[0] += gm.affinityConvo;
					myTalk.NewTalk("aff-" + answerToPlay + "a-start", "aff-" + answerToPlay + "a-end");
				}
				else if (num == 1)
				{
					myTalk.NewTalk("aff-" + answerToPlay + "b-start", "aff-" + answerToPlay + "b-end");
				}
				else if (num == 2)
				{
					this.affinities[0] -= gm.affinityConvo;
					myTalk.NewTalk("aff-" + answerToPlay + "c-start", "aff-" + answerToPlay + "c-end");
				}

				if (gm.doAffinityReactions)
				{
					gm.affinityReactionObj[num].GetComponent<Animator>().Play("affinityReactionUp");
				}
				UnityEvent afterCallback = new UnityEvent();
				afterCallback.AddListener(ConvoEnded);
				// ConvoEnded reopens the greeting menu with "..." when this callback is invoked.
				myTalk.callback = afterCallback;
				break;
			case "night":
				UnityEvent callback = new UnityEvent();
				callback.AddListener(gm.StartFinalMorning);
				myTalk.callback = callback;
				// Only buttons 0 and 1 start a talk; the StartFinalMorning callback is set either
				// way.
				if (num == 0)
				{
					myTalk.NewTalk("finalevent-" + gm.finalNightKey + "a-start", "finalevent-" + gm.finalNightKey + "a-end");
				}
				if (num == 1)
				{
					myTalk.NewTalk("finalevent-" + gm.finalNightKey + "b-start", "finalevent-" + gm.finalNightKey + "b-end");
				}
				break;
			case "crush":
				// Pairs are checked in a fixed order, and the first whose first character likes
				// the second above neutral wins. E.g. Thorn at 7 toward Elsinore gives crush-1
				// whatever the others feel; if none exceeds neutral, crush-6 plays.
				NPC admirer = gm.FindByName("Thorn") as NPC;
				NPC admired = gm.FindByName("Elsinore") as NPC;
				if (admirer.affinities[admired.myID] > neutral)
				{
					myTalk.NewTalk("crush-1-start", "crush-1-end");
					break;
				}
				admirer = gm.FindByName("Adaro") as NPC;
				admired = gm.FindByName("Elsinore") as NPC;
				if (admirer.affinities[admired.myID] > neutral)
				{
					myTalk.NewTalk("crush-2-start", "crush-2-end");
					break;
				}
				admirer = gm.FindByName("Elsinore") as NPC;
				admired = gm.FindByName("Thorn") as NPC;
				if (admirer.affinities[admired.myID] > neutral)
				{
					myTalk.NewTalk("crush-3-start", "crush-3-end");
					break;
				}
				admirer = gm.FindByName("Thorn") as NPC;
				admired = gm.FindByName("Adaro") as NPC;
				if (admirer.affinities[admired.myID] > neutral)
				{
					myTalk.NewTalk("crush-4-start", "crush-4-end");
					break;
				}
				admirer = gm.FindByName("Elsinore") as NPC;
				admired = gm.FindByName("Adaro") as NPC;
				if (admirer.affinities[admired.myID] > neutral)
				{
					myTalk.NewTalk("crush-5-start", "crush-5-end");
					break;
				}
				myTalk.NewTalk("crush-6-start", "crush-6-end");
				break;

		}
	}

	public virtual void ProposeVote()
	{
		myTalk.variables[0].variableValue = ProposalLine();
		myTalk.NewTalk("propose-start", "propose-end");
	}

	public virtual void AskOpinion()
	{
		//Set variable to the line that asks for an opinion.
		myTalk.variables[0].variableValue = OpinionPromptLine();
		//Make and start NewTalk based on: number of other pretenders, myID, startline and endline also based on this.
		int opinionCounter = 0;
		// Only living NPCs other than this one fill slots 1 onward, so the player is never listed.
		// E.g. two such NPCs give the label "2-opinions-start".
		foreach (Character p in gm.pretenders)
		{
			if (p is NPC)
			{
				if (!p.eliminated && p.myID != myID)
				{
					myTalk.variables[opinionCounter + 1].variableValue = p.myName;
					opinionCounter += 1;
				}
			}
		}
		myTalk.NewTalk(opinionCounter + "-opinions-start", opinionCounter + "-opinions-end");
	}

	public virtual void AskVote()
	{
		//Set variable to the line that asks for a vote.
		myTalk.variables[0].variableValue = VotePromptLine();
		//Make and start NewTalk based on: number of other pretenders, myID, startline and endline also based on this.
		int voteCounter = 0;
		foreach (Character p in gm.pretenders)
		{
			if (p is NPC)
			{
				if (!p.eliminated && p.myID != myID)
				{
					myTalk.variables[voteCounter + 1].variableValue = p.myName;
					voteCounter += 1;
				}
			}
		}
		myTalk.NewTalk(voteCounter + "-votes-start", voteCounter + "-votes-end");
	}

	public virtual string GetOpinion(string target)
	{
		return "My_Opinion_01";
	}

	public virtual void ProposalAccepted()
	{
		myTalk.variables[0].variableValue = ProposalAcceptedLine();
		DoGreet();
	}

	public virtual void ProposalRejected()
	{
		myTalk.variables[0].variableValue = ProposalRejectedLine();
		DoGreet();
	}

	public virtual void BackToGreet()
	{
		myTalk.variables[0].variableValue = BackToGreetLine();
		DoGreet();
	}

	public virtual void BackToOpinion()
	{
		myTalk.variables[0].variableValue = BackToOpinionLine();
		//Make and start NewTalk based on: number of other pretenders, myID, startline and endline also based on this.
		int opinionCounter = 0;
		foreach (Character p in gm.pretenders)
		{
			if (p is NPC)
			{
				if (!p.eliminated && p.myID != myID)
				{
					myTalk.variables[opinionCounter + 1].variableValue = p.myName;
					opinionCounter += 1;
				}
			}
		}
		myTalk.NewTalk(opinionCounter + "-opinions-start", opinionCounter + "-opinions-end");
	}

	public virtual void BackToVote()
	{
		myTalk.variables[0].variableValue = BackToOpinionLine();
		//Make and start NewTalk based on: number of other pretenders, myID, startline and endline also based on this.
		int voteCounter = 0;
		foreach (Character p in gm.pretenders)
		{
			if (p is NPC)
			{
				if (!p.eliminated && p.myID != myID)
				{
					myTalk.variables[voteCounter + 1].variableValue = p.myName;
					voteCounter += 1;
				}
			}
		}
		myTalk.NewTalk(voteCounter + "-votes-start", voteCounter + "-votes-end");
	}

	public virtual void Goodbye()
	{
		myTalk.variables[0].variableValue = GoodbyeLine();
		myTalk.NewTalk("bye-start", "bye-end");
	}

	public virtual string GreetingLine()
	{
		return "Generic_Greeting_01";
	}

	public virtual string ProposalLine()
	{
		return "Propose_Vote_01";
	}

	public virtual string ProposalAcceptedLine()
	{
		return "Proposal_Accepted_01";
	}

	public virtual string ProposalRejectedLine()
	{
		return "Proposal_Rejected_01";
	}

	public virtual string OpinionPromptLine()
	{
		return "Opinion_Prompt_01";
	}

	public virtual string BackToOpinionLine()
	{
		return "Back_To_Opinion_01";
	}

	public virtual string VotePromptLine()
	{
		return "Vote_Offer_Prompt_01";
	}

	public virtual string VoteAcceptedLine()
	{
		return "Vote_Agreed_01";
	}

	public virtual string VoteRejectedLine()
	{
		return "Vote_Rejected_01";
	}

	public virtual string AlreadyVotingLine()
	{
		return "Already_Voting_01";
	}

	public virtual string BackToGreetLine()
	{
		return "Back_To_Greet_01";
	}

	public virtual string GoodbyeLine()
	{
		return "Generic_Goodbye_01";
	}

	//This line only comes up if the proposal and the player's vote are blatantly ignored.
	public virtual string DisappointedLine()
	{
		return "Generic_Disappointed_01";
	}

	public void InitialPlan()
	{
		// Index 0, the player, is skipped here and raised separately below by the difficulty
		// modifier plus the same inflation.
		for (int i = 1; i < affinities.Length; i++)
		{
			if (i != myID && !gm.pretenders[i].eliminated)
			{
				affinities[i] += gm.affinityInflation;
			}
		}
		affinities[0] += PersistentSettings.difficultyModifier;
		affinities[0] += gm.affinityInflation;
		PickConvo();
		int min = int.MaxValue;
		Character plan = new Character(); //Placeholder.
		foreach (Character p in gm.pretenders)
		{
			if (!p.eliminated && p.myID != myID)
			{
				// The target is the living pretender with the lowest affinity, and ties keep the
				// earlier one in pretender order. The player can be chosen.
				if (affinities[p.myID] < min)
				{
					min = affinities[p.myID];
					plan = p;
				}
			}
		}
		// Partner and voter are both this NPC, so Strength is its self-affinity minus its affinity
		// for the target.
		myPlan = new VoteOption(this, this, plan);
		basePlan = myPlan;

		Debug.Log(myName + "'s initial plan is to vote for " + plan.myName + ".");
	}

	public void Circulate()
	{
		foreach (Character p in gm.pretenders)
		{
			if (!p.eliminated)
			{
				if (p.myID != myID && p is NPC)
				{
					foreach (Character q in gm.pretenders)
					{
						if (!q.eliminated)
						{
							if (q.myID != myID && q.myID != p.myID)
							{
								VoteOption hypoPlan = new VoteOption(this, p, q);
								// A partnership is adopted only if it beats the current plan and
								// the partner p accepts the mirrored deal. p's Consider may also
								// change p's myPlan. myPlan updates inside the loop, so later
								// pairs must beat the newly adopted plan.
								if (hypoPlan.Strength() > myPlan.Strength() && new VoteOption(p as NPC, this, q).Consider())
								{
									myPlan = hypoPlan;
									basePlan = hypoPlan;
								}
							}
						}

					}
				}
			}
		}
	}

	//This, accompanied by FakePlan, has a way to lie about what you'll vote for to get dialogue choices.
	public string TellPlayer()
	{
		// When the real target is the player (myID 0), the cover plan's target is reported
		// instead.
		VoteOption tempPlan = myPlan;
		if (myPlan.target.myID == 0)
		{
			tempPlan = FakePlan(gm.pretenders[0]);
		}
		return tempPlan.target.myName;
	}

	public VoteOption FakePlan(Character toFool)
	{
		// Starts from a solo plan against the least-liked NPC, then keeps the strongest partner
		// and target pair. Targets are always living NPCs other than this one, toFool and the
		// partner, so the player is never named.
		VoteOption finalPlan = new VoteOption(this, this, PickLeastFavoriteNPC());

		foreach (Character p in gm.pretenders)
		{
			if (!p.eliminated && p is NPC)
			{
				if (p.myID != toFool.myID)
				{
					foreach (Character q in gm.pretenders)
					{
						if (q.myID != myID)
						{
							if (!q.eliminated && q is NPC)
							{
								if (q.myID != toFool.myID)
								{
									if (q.myID != p.myID)
									{
										VoteOption hypoPlan = new VoteOption(this, p, q);
										if (hypoPlan.Strength() > finalPlan.Strength())
										{
											finalPlan = hypoPlan;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return finalPlan;
	}

	public Character PickFavorite()
	{
		// Starts with the player, so another pretender must score strictly higher to replace them;
		// ties keep the earlier one.
		Character favorite = gm.pretenders[0];
		for (int i = 0; i < gm.pretenders.Length; i++)
		{
			Character p = gm.pretenders[i];
			if (p.myID != myID)
			{
				if (!p.eliminated)
				{
					if (affinities[p.myID] > affinities[favorite.myID])
					{
						favorite = p;
					}
				}
			}
		}
		return favorite;
	}

	public Character PickLeastFavoriteNPC()
	{
		// If no other living NPC exists, this placeholder is returned.
		Character worst = new Character(); //just to avoid having a null variable floating around.
		for (int i = 1; i < gm.pretenders.Length; i++)
		{
			if (gm.pretenders[i].myID != this.myID)
			{
				if (!gm.pretenders[i].eliminated)
				{
					// The first pass only seeds worst with the last living other NPC; the second
					// pass lowers it to the minimum affinity.
					worst = gm.pretenders[i];
				}
			}
		}
		for (int i = 1; i < gm.pretenders.Length; i++) //only NPCs!! This is for tricking the player about how we're going to vote!
		{
			Character p = gm.pretenders[i];
			if (p.myID != this.myID)
			{
				if (!p.eliminated)
				{
					if (affinities[p.myID] < affinities[worst.myID])
					{
						worst = p;
					}
				}
			}
		}
		return worst;
	}

	public void ConvoEnded()
	{
		myTalk.variables[0].variableValue = "...";
		DoGreet();
	}

	public void CheckAffLine()
	{
		if (convoThisRound)
		{
			// Disables button 3, the "home" choice that starts the affinity conversation, once it
			// has been used this round.
			myTalk.buttonDisabled = 3;
		}
		else
		{
			SetAffinityPreview();
		}
	}

	public void PickConvo()
	{
		if (gm.roundNum == 1)
		{
			// Random.Range with integers excludes its upper bound, so this yields 1 to policyNum.
			// Rounds after 3 leave convoKey unchanged.
			convoKey = UnityEngine.Random.Range(1, policyNum + 1);
		}
		else if (gm.roundNum == 2)
		{
			convoKey = UnityEngine.Random.Range(1, ideologyNum + 1);
		}
		else if (gm.roundNum == 3)
		{
			convoKey = UnityEngine.Random.Range(1, personalNum + 1);
		}
	}

	public virtual void SetAffinityPreview()
	{
		if (gm.roundNum == 1)
		{
			if (convoKey == 1)
			{
				// Slot 5 gets the preview text only when convoKey is 1; other keys leave the slot
				// as it was.
				myTalk.variables[5].variableValue = "Affinity Prompt";
			}
		}
		else if (gm.roundNum == 2)
		{
			if (convoKey == 1)
			{
				myTalk.variables[5].variableValue = "Affinity Prompt";
			}
		}
		else if (gm.roundNum == 3)
		{
			if (convoKey == 1)
			{
				myTalk.variables[5].variableValue = "Affinity Prompt";
			}
		}
	}
}
