/*
 * Drives the Elder's dialogue. On start it plays a timed intro with the mouse locked, then opens
 * the welcome talk. OnMadeChoice then takes each menu answer, given as a choice id plus an option
 * index, and opens the next RPGTalk block. Most branches only move through a lore menu tree. The
 * 'ready', 'elim' and 'madeCase' branches hand control back to the game manager by wiring an
 * RPGTalk callback to voting, showing NPC votes or the final reveal. 'elim' also records Rowan's
 * vote and shifts the pretenders' affinities toward him.
 */
using UnityEngine;
using System.Collections;

public class Elder : NPC {
	
	// overridden start, sets timeout for and begins setup
	void Start () {
		base.Start ();
		myName = "The Elder";
		StartCoroutine (CheckForIntro());
	}

	// checks whether to play intro, and plays it
	IEnumerator CheckForIntro () {
		// The mouse stays disabled for the whole 6.5 seconds (2 s of camera pan plus 4.5 s of
		// banner), so no click lands before the welcome talk opens.
		gm.DisableMouse ();
		gm.camAnim.Play ("dayIntro");
		yield return new WaitForSeconds (2f);
		gm.bannerAnim.gameObject.SetActive (true);
		yield return new WaitForSeconds (4.5f);
		gm.EnableMouse ();
		SetTalking (0);
		myTalk.NewTalk ("welcome-start","welcome-end");
	}

	// called after player's vote
	public void FinalTalk () {
		SetTalking (0);
		myTalk.NewTalk ("jury-start", "jury-end");
	}

	// when a choice is made
	public override void OnMadeChoice (string id, int num) {
		switch (id) {
		case "home": // villagegate
			if (num == 0) { // ready to vote
				myTalk.NewTalk ("ready-start", "ready-end");
			} else if (num == 1) { // planning already
				// The first RPGTalk variable is set before NewTalk so the new block reads this
				// value: '...' for the works branch and 'Never mind.' for the lore branch.
				myTalk.variables [0].variableValue = "...";
				myTalk.NewTalk ("works-start", "works-end");
			} else if (num == 2) { // lore
				myTalk.variables [0].variableValue = "Never mind.";
				myTalk.NewTalk ("lore-start", "lore-end");
			} else if (num == 3) { // goodbye
				Goodbye ();
			}
			break;
		case "ready": // whovote
			if (num == 0) { // of course
				myTalk.NewTalk ("readied-start", "readied-end");
				// A fresh UnityEvent replaces any earlier callback, so PrepareToVote is the only
				// listener wired.
				UnityEngine.Events.UnityEvent toVote = new UnityEngine.Events.UnityEvent (); // register callback to get mouse back
				toVote.AddListener (gm.PrepareToVote);
				myTalk.callback = toVote;
			} else if (num == 1) { // back
				BackToGreet ();
			}
			break;
		case "elim":
			// Option num reads variables[num + 1] because index 0 holds other text, so option 0
			// takes the name from variables[1].
			NPC target = gm.FindByName (myTalk.variables[num + 1].variableValue) as NPC;
			// pretenders[0] is Rowan's entry, and CouncilProxy.Talk checks for this same entry to
			// choose its jury line.
			target.votedAgainst.Add (gm.pretenders [0]);
			Debug.Log ("Rowan casts his vote for <b>" + target.myName + "</b>.");
			gm.PlayerVoted = target.myName;
			// affinities[0] is each NPC's standing toward Rowan, and the NPC he voted against
			// loses affinityDamage.
			target.affinities [0] -= gm.affinityDamage;
			// The loop starts at 1 to skip Rowan at index 0.
			for (int i = 1; i < gm.pretenders.Length; i++) {
				NPC thisPret = gm.pretenders[i] as NPC;
				if (thisPret.myPlan.target.myID == target.myID) { thisPret.affinities [0] += gm.affinitySynergy; } // if you vote consistently with NPCs fav, they like you
				// The penalty applies only when all four conditions hold: the pretender's plan
				// partners with ID 0, its plan targets someone else, it is not the voted NPC, and
				// the voted NPC's plan does not target ID 0. For example, a pretender that planned
				// with partner 0 against Thorn loses affinityConvo if Rowan votes for an NPC whose
				// plan targets a non-zero ID.
				if (thisPret.myPlan.partner.myID == 0 && thisPret.myPlan.target.myID != target.myID && thisPret.myID != target.myID && target.myPlan.target.myID != 0) { // if you vote against their plan, and they were about to talk to you, they don't like you
					thisPret.affinities [0] -= gm.affinityConvo;
				}
			}
			// Unlike 'ready', this branch opens no new talk and only swaps in the ShowNPCVotes
			// callback.
			UnityEngine.Events.UnityEvent continuation = new UnityEngine.Events.UnityEvent (); // register callback to show the other votes
			continuation.AddListener (gm.ShowNPCVotes);
			myTalk.callback = continuation;
			break;
		case "madeCase": // talk to elder
			if (num == 0) { // further talk with elder
				// The callback and the rival's name are set before NewTalk so the reveal block has
				// both. Any num other than 0 does nothing.
				UnityEngine.Events.UnityEvent theFinalGo = new UnityEngine.Events.UnityEvent ();
				theFinalGo.AddListener (gm.SetupFinalReveal);
				myTalk.callback = theFinalGo;
				myTalk.variables [0].variableValue = gm.FindRival ().myName;
				myTalk.NewTalk ("reveal-start", "reveal-end");
			}
			break;
		case "lore": // lore discovered
			// This is set once for every lore option, including going back, before the branch
			// picks its block.
			myTalk.variables [0].variableValue = "That's all for now.";
			if (num == 0) { // places
				myTalk.NewTalk ("places-start", "places-end");
			} else if (num == 1) { // powers
				myTalk.NewTalk ("powers-start", "powers-end");
			} else if (num == 2) { // history
				myTalk.NewTalk ("history-start", "history-end");
			} else if (num == 3) { // back to greeting
				BackToGreet ();
			}
			break;
		// In each submenu the last option reopens the parent block, for example kingdoms option 4
		// returns to places and places option 2 returns to lore. Numbers outside the listed
		// options do nothing.
		case "places":
			if (num == 0) {
				myTalk.NewTalk ("kingdoms-start", "kingdoms-end");
			} else if (num == 1) {
				myTalk.NewTalk ("domains-start", "domains-end");
			} else if (num == 2) {
				myTalk.NewTalk ("lore-start", "lore-end");
			}
			break;
		case "kingdoms":
			if (num == 0) {
				myTalk.NewTalk ("eveningstar-start", "eveningstar-end");
			} else if (num == 1) {
				myTalk.NewTalk ("glimmergreen-start", "glimmergreen-end");
			} else if (num == 2) {
				myTalk.NewTalk ("murkenvale-start", "murkenvale-end");
			} else if (num == 3) {
				myTalk.NewTalk ("rivermoon-start", "rivermoon-end");
			} else if (num == 4) {
				myTalk.NewTalk ("places-start", "places-end");
			}
			break;
		case "domains": 
			if (num == 0) {
				myTalk.NewTalk ("arboreal-start", "arboreal-end");
			} else if (num == 1) {
				myTalk.NewTalk ("hinterlands-start", "hinterlands-end");
			} else if (num == 2) {
				myTalk.NewTalk ("oversea-start", "oversea-end");
			} else if (num == 3) {
				myTalk.NewTalk ("windy-start", "windy-end");
			} else if (num == 4) {
				myTalk.NewTalk ("places-start", "places-end");
			}
			break;
		case "powers": 
			if (num == 0) {
				myTalk.NewTalk ("faiths-start", "faiths-end");
			} else if (num == 1) {
				myTalk.NewTalk ("orgs-start", "orgs-end");
			} else if (num == 2) {
				myTalk.NewTalk ("blight-start", "blight-end");
			} else if (num == 3) {
				myTalk.NewTalk ("lore-start", "lore-end");
			}
			break;
		case "faiths":
			if (num == 0) {
				myTalk.NewTalk ("diarchy-start", "diarchy-end");
			} else if (num == 1) {
				myTalk.NewTalk ("goodmother-start", "goodmother-end");
			} else if (num == 2) {
				myTalk.NewTalk ("hidden-start", "hidden-end");
			} else if (num == 3) {
				myTalk.NewTalk ("powers-start", "powers-end");
			}
			break;
		case "orgs":
			if (num == 0) {
				myTalk.NewTalk ("serpents-start", "serpents-end");
			} else if (num == 1) {
				myTalk.NewTalk ("wardens-start", "wardens-end");
			} else if (num == 2) {
				myTalk.NewTalk ("powers-start", "powers-end");
			}
			break;
		case "history":
			if (num == 0) {
				myTalk.NewTalk ("ash-start", "ash-end");
			} else if (num == 1) {
				myTalk.NewTalk ("oldking-start", "oldking-end");
			} else if (num == 2) {
				myTalk.NewTalk ("royal-start", "royal-end");
			} else if (num == 3) {
				myTalk.NewTalk ("lore-start", "lore-end");
			}
			break;
		case "royal":
			if (num == 0) {
				myTalk.NewTalk ("castle-start", "castle-end");
			} else if (num == 1) {
				myTalk.NewTalk ("conclave-start", "conclave-end");
			} else if (num == 2) {
				myTalk.NewTalk ("circle-start", "circle-end");
			} else if (num == 3) {
				myTalk.NewTalk ("history-start", "history-end");
			}
			break;
		}
	}

	// sets local branch text for player texts of back to greeting
	public override string BackToGreetLine () {
		// Unlike the pretender classes, Elder overrides only the greeting, back and goodbye lines.
		return "As you wish.";
	}

	// sets local branch text for standard greeting
	public override string GreetingLine () {
		return "Hail, Prince Rowan. How may I be of service?";
	}

	// sets local branch text for goodbyes
	public override string GoodbyeLine () {
		return "I shall await your return.";
	}
}
