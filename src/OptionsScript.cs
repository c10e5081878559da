/*
 * Links the options screen to PersistentSettings. The difficulty dropdown picks the
 * player-affinity modifier and shows a description. The toggle swaps every active Text between the
 * default and dyslexia-friendly fonts, and it adjusts some font sizes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionsScript : MonoBehaviour
{
	public Dropdown myDropdown;
	public Toggle myToggle;
	public Text myText;
	private Font defaultFont;
	public Font dysFont;

	private void Awake()
	{
		// The listener is added before the dropdown is synced, so a value change made below also
		// runs DifficultyDropdown and updates the description. A dropdown already at the matching
		// index fires nothing.
		myDropdown.onValueChanged.AddListener(delegate { DifficultyDropdown(); });
		if (PersistentSettings.difficultyModifier == 15)
		{
			myDropdown.value = 0;
		}
		else if (PersistentSettings.difficultyModifier == 5)
		{
			myDropdown.value = 1;
		}
		else if (PersistentSettings.difficultyModifier == 0)
		{
			myDropdown.value = 2;
		}
		else if (PersistentSettings.difficultyModifier == -5)
		{
			myDropdown.value = 3;
		}

		// Both fonts are stored in PersistentSettings for use in other scenes. The default is
		// taken from myText as it is when Awake runs.
		defaultFont = myText.font;
		PersistentSettings.dyslexicFont = dysFont;
		PersistentSettings.defaultFont = defaultFont;
	}

	public void DifficultyDropdown()
	{
		switch (myDropdown.value)
		{
			case 0:
				PersistentSettings.difficultyModifier = 15;
				myText.text = "Heavily assisted. The pretenders are head-over-heels in love with Rowan. Victory is a near certainty.";
				break;
			case 1:
				PersistentSettings.difficultyModifier = 5;
				myText.text = "Lightly assisted. The pretenders tend to think a bit more highly of Rowan.";
				break;
			case 2:
				PersistentSettings.difficultyModifier = 0;
				myText.text = "Unassisted. The pretenders are ambivalent towards Rowan. This is the recommended setting.";
				break;
			case 3:
				PersistentSettings.difficultyModifier = -5;
				myText.text = "Handicapped. Rowan is clearly the outsider and will have his work cut out for him to remain in contention for long.";
				break;
		}
	}

	public void ToggleFont()
	{
		if (myToggle.isOn) //This is true when the user clicks the little box to show the check mark.
		{
			Text[] textsToChange = FindObjectsOfType<Text>();
			foreach (Text obj in textsToChange)
			{
				obj.font = dysFont;
				// The shrinks here are undone by the same amounts when the box is cleared. E.g.
				// QuestionText in the Menu scene loses 6 points in total and gets them back.
				if (obj.gameObject.name == "QuestionText" || obj.gameObject.name == "EndingText")
				{
					obj.fontSize -= 4;
				}
				if (obj.gameObject.name == "IntroText")
				{
					obj.fontSize -= 2;
				}
				if (SceneManager.GetActiveScene().name == "Menu")
				{
					obj.fontSize -= 2;
				}
				PersistentSettings.dyslexicFontEnabled = true;
			}
		}
		else //When the user clicks to remove the check mark.
		{
			foreach (Text obj in FindObjectsOfType<Text>())
			{
				obj.font = defaultFont;
				if (obj.gameObject.name == "QuestionText" || obj.gameObject.name == "EndingText")
				{
					obj.fontSize += 4;
				}
				if (obj.gameObject.name == "IntroText")
				{
					obj.fontSize += 2;
				}
				if (SceneManager.GetActiveScene().name == "Menu")
				{
					obj.fontSize += 2;
				}
				PersistentSettings.dyslexicFontEnabled = false;
			}
		}
	}
}
