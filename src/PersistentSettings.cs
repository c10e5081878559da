/*
 * Static values that stay in place across scene loads for the session: the difficulty modifier,
 * where 0 is Unassisted, and the font choice.
 */
using UnityEngine;

public static class PersistentSettings
{
	public static int difficultyModifier = 0;
	public static Font dyslexicFont;
	public static Font defaultFont;
	public static bool dyslexicFontEnabled = false;
}
