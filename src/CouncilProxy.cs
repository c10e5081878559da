using UnityEngine;
using UnityEngine.UI;

public class CouncilProxy : MonoBehaviour {

	// the UI refers to character's card
	public NPC myNPC;
	public Image myImage;
	private Button myButton;
	private Button cardButton;
	private Text myText;
	private bool talkedTo = false;

	// gets reference to our image component, and finds our card's button and text
	void Awake () {
		myImage = GetComponent<Image> ();
		myButton = transform.Find ("VoteCard").GetComponent<Button> ();
		myText = myButton.transform.Find ("Text").GetComponent<Text> ();
	}

	// sets our npc to talk-ing, and lets it know that rowan is voting for target
	public void Talk () {
		myNPC.SetTalking (1);
		if (!talkedTo) {
			talkedTo = true; // don't give them more conversation this time
			// Set before NewTalk so the option order is already scrambled when the buttons appear.
			myNPC.myTalk.scrambleButtons = true; // don't show them who Rowan's voting for
			// Rowan is pretenders[0], so this checks whether this NPC voted against him.
			if (myNPC.votedAgainst.Contains(myNPC.gm.pretenders[0])) {
				myNPC.myTalk.NewTalk ("jury-vote-1-start", "jury-vote-1-end");
			} else {
				myNPC.myTalk.NewTalk ("jury-novote-1-start", "jury-novote-1-end");
			}
		} else {
			myNPC.myTalk.NewTalk ("juried-start", "juried-end");
		}
	}

	// hides the vote card and resets its text
	public void HideVote () {
		myText.text = "click to reveal";
		transform.Find ("VoteCard").gameObject.SetActive (false);
	}

	// prepares vote card for being turned over (shows card, enables button, disables self button)
	public void PrepareVote () {
        transform.Find ("VoteCard").gameObject.SetActive(true);
        myButton.interactable = true;
		GetComponent<Button> ().interactable = false;
	}

	// "turns over" the vote card and reports who i voted for
	public void RevealVote () {
		myButton.interactable = false;
		// PickFavorite is called twice; both calls must give the same pick or the shown name and
		// the reported win may disagree.
		myText.text = myNPC.PickFavorite ().myName;
		bool isWin = false;
		// A vote for ID 0 is a vote for Rowan and counts as a win.
		if (myNPC.PickFavorite ().myID == 0) {
			isWin = true;
		}
		myNPC.gm.FinalVoteRevealed (isWin);
	}

	// sets card image to specified sprite, ie, visible or hidden
	public void SetImage (Sprite toSet) {
		myImage.sprite = toSet;
	}
}
