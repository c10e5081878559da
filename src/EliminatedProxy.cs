using UnityEngine;
using UnityEngine.UI;

public class EliminatedProxy : MonoBehaviour {

	// the UI refers to character's card
	public NPC myNPC;
	public Image myImage;

	// gets reference to our image component
	void Awake () {
		// Overwrites any Image assigned in the inspector with the one on this object.
		myImage = GetComponent<Image> ();
	}

	// sets card image to specified sprite, ie, visible or hidden
	public void SetImage (Sprite toSet) {
		myImage.sprite = toSet;
	}
}
