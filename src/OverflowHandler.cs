/*
 * Each frame, turns on best-fit sizing for this Text when its preferred width exceeds its own rect
 * width, and turns it off again once the text fits.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverflowHandler : MonoBehaviour
{
	private Text text;
	private RectTransform parentRect;
    protected void Start()
    {
		parentRect = GetComponent<RectTransform>();
		text = GetComponent<Text>();
	}

    void Update()
    {
		CheckTextWidth();
	}

	public void CheckTextWidth()
	{
		float preferredWidth = LayoutUtility.GetPreferredWidth(text.rectTransform);
		float parentWidth = parentRect.rect.width;
		if (preferredWidth > parentWidth)
		{
			text.resizeTextForBestFit = true;
		}
		else
		{
			text.resizeTextForBestFit = false;
		}
	}
}
