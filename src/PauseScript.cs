/*
 * Pause menu buttons for resuming, restarting, returning to the menu or quitting. Each exit plays
 * the fade animation and waits 1.5 seconds, then loads build scene 2 or 0 or quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseScript : MonoBehaviour
{
	public GameManager gm;

	public void Resume()
	{
		gm.Resume();
	}

	public void Restart()
	{
		StartCoroutine(DoRestart());
	}

	public void ExitToMenu()
	{
		StartCoroutine(DoExitToMenu());
	}


	private IEnumerator DoRestart()
	{
		// WaitForSeconds counts scaled time, so the time scale is set back to 1 before waiting;
		// with a scale of 0 the wait would never end.
		Time.timeScale = 1f;
		gm.fadeAnim.Play("masterFadeOut");
		yield return new WaitForSeconds(1.5f);
		SceneManager.LoadScene(2);
	}

	private IEnumerator DoExitToMenu()
	{
		Time.timeScale = 1f;
		gm.fadeAnim.Play("masterFadeOut");
		yield return new WaitForSeconds(1.5f);
		SceneManager.LoadScene(0);
	}

	private IEnumerator DoExitToDesktop()
	{
		Time.timeScale = 1f;
		gm.fadeAnim.Play("masterFadeOut");
		yield return new WaitForSeconds(1.5f);
		Application.Quit();
	}

	public void ExitToDesktop()
	{
		StartCoroutine(DoExitToDesktop());
	}
}
