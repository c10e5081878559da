/*
 * Static value that stays in place across scene loads: who won, as GameManager writes it and
 * EndingScript reads it (a pretender's name, "Split" or "Unanimous").
 */
using UnityEngine;

public static class WhoWon
{
	public static string winner = "";
}
