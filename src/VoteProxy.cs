/*
 * One vote card: hidden, then made clickable, then revealed on click. Revealing a vote shifts the
 * other NPCs' affinities and reports to the GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class VoteProxy : MonoBehaviour
{
	public NPC myNPC;
	public Image myImage;

	private Button myButton;
	private Text myText;
	[HideInInspector]
	public Text reactionText;

    void Awake()
    {
		myImage = GetComponent<Image>();
		// Needs a child "VoteCard" with children "Text" and "Reaction".
		myButton = transform.Find("VoteCard").GetComponent<Button>();
		myText = myButton.transform.Find("Text").GetComponent<Text>();
		reactionText = myButton.transform.Find("Reaction").GetComponent<Text>();
		myButton.onClick.AddListener(RevealVote);
	}

	public void SetImage(Sprite toSet)
	{
		myImage.sprite = toSet;
	}

	public void HideVote()
	{
		myText.text = "click to reveal";
		transform.Find("VoteCard").gameObject.SetActive(false);
		reactionText.gameObject.SetActive(false);
	}

	public void PrepareVote()
	{
		transform.Find("VoteCard").gameObject.SetActive(true);
		myButton.interactable = true;
	}

	public void RevealVote()
	{
		myText.text = myNPC.myPlan.target.myName;
		// The target's regard for the voter drops by affinityDamage, and each other living NPC
		// with the same target gains affinitySynergy toward the voter.
		if (myNPC.myPlan.target is NPC)
		{
			((NPC)myNPC.myPlan.target).affinities[myNPC.myID] -= myNPC.gm.affinityDamage;
		}
		foreach (Character p in myNPC.gm.pretenders)
		{
			if (p is NPC)
			{
				if (!p.eliminated && p.myID != myNPC.myID)
				{
					NPC q = p as NPC;
					if (q.myPlan.target.myID == myNPC.myPlan.target.myID)
					{
						q.affinities[myNPC.myID] += myNPC.gm.affinitySynergy;
					}
				}
			}
		}
		// Before round 4, each NPC that planned to partner with this voter but targeted someone
		// else is passed to Disappoint.
		if (myNPC.gm.roundNum < 4)
		{
			foreach (Character p in myNPC.gm.pretenders)
			{
				if (p is NPC)
				{
					if (!p.eliminated && p.myID != myNPC.myID)
					{
						NPC q = p as NPC;
						if (q.myPlan.partner.myID == myNPC.myID && q.myPlan.target != myNPC.myPlan.target)
						{
							myNPC.gm.Disappoint(q);
						}

					}
				}
			}
		}
		// The card stays revealed because the button is turned off until PrepareVote turns it back
		// on.
		myButton.interactable = false;
		myNPC.gm.VoteRevealed();
	}
}
