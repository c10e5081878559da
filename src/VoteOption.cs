/*
 * Scores and decides one possible vote: voter me joining partner against target.
 */
using UnityEngine;

public class VoteOption : MonoBehaviour
{

	public NPC me;
	public Character partner;
	public Character target;

	public VoteOption(NPC me, Character partner, Character target)
	{
		this.me = me;
		this.partner = partner;
		this.target = target;
	}

	public int Strength()
	{
		// E.g. affinity 20 for the partner and -4 for the target gives 24; higher means a more
		// appealing deal.
		return me.affinities[partner.myID] - me.affinities[target.myID];
	}
	public int FakeStrength()
	{
		// Raises the partner's affinity to one above the lowest living rival's, then returns the
		// amount added. E.g. partner 2 with lowest 5 gives 4; a partner already above the lowest
		// gives 0.
		int partnerNum = me.affinities[partner.myID];
		int worst = int.MaxValue;
		for (int i = 0; i < me.affinities.Length; i++)
		{
			if (i != me.myID && i != partner.myID && !me.gm.pretenders[i].eliminated)
			{
				if (me.affinities[i] < worst)
				{
					worst = me.affinities[i];
				}
			}
		}
		if (partnerNum <= worst)
		{
			partnerNum = worst + 1;
		}
		return partnerNum - me.affinities[partner.myID];
	}
	
	public bool Consider()
	{
		if (partner is NPC)
		{
			// An NPC partner must beat the current myPlan, so deals already accepted raise the
			// bar.
			if (Strength() > me.myPlan.Strength()) //THIS IS THE LEGIT STYLE
			{
				Debug.Log("<b>" + me.myName + " accepts " + partner.myName + "'s proposal to vote for " + target.myName + ".</b>");
				me.myPlan = this;
				return true;
			}
		}
		else if (partner is PC)
		{
			// A player proposal is measured only against basePlan.
			if (Strength() > me.basePlan.Strength()) //THIS IS THE PLAYER STYLE. It's more compelling than the other one - but can't be exploited, either.
			{
				Debug.Log("<b>" + me.myName + " accepts " + partner.myName + "'s proposal to vote for " + target.myName + ".</b>");
				me.myPlan = this;
				return true;
			}
		}
		// The pretend answer also returns true, but myPlan stays as it was.
		if (FakeStrength() > me.FakePlan(partner).Strength())
		{
			Debug.Log(me.myName + " <b>pretends</b> to accept " + partner.myName + "'s proposal to vote for " + target.myName + ".");
			return true;
		}
		Debug.Log(me.myName + " rejects " + partner.myName + "'s proposal to vote for " + target.myName + ".");
		return false;
	} //true means yes, I'll do this

}
