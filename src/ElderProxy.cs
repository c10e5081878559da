using UnityEngine;

public class ElderProxy : MonoBehaviour {

	// reference to actual elder NPC
	public Elder myElder;

	// double-clicks on portrait as the talk option
	public void Talk () {
		// Unlike CouncilProxy, the Elder gets the same jury talk on every click.
		myElder.SetTalking(0);
		myElder.myTalk.NewTalk ("jury-start", "jury-end");
	}
}
