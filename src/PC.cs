/*
 * The player character: after the base Start it names itself "Rowan".
 */
using UnityEngine;

public class PC : Character
{
	public void Start()
	{
		base.Start();
		myName = "Rowan";
	}
}
