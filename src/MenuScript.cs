using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Title menu: new game, options toggle and quit, each with a short locked-cursor wait for the exit
/// animation.
/// </summary>
public class MenuScript : MonoBehaviour
{
    Animator anim;
    public GameObject optionsMenu;

    public Toggle myToggle;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        CheckFont();
        StartCoroutine(StartMenu());
    }
    public void NewGame()
    {
        StartCoroutine(DoNew());
    }

    public void ToggleOptions()
    {
        optionsMenu.SetActive(!optionsMenu.activeInHierarchy);
    }

    public void QuitGame()
    {
        StartCoroutine(DoQuit());
    }

    IEnumerator StartMenu()
    {
        DisableMouse();
        // Input stays locked for 1.5 seconds while the menu animates in.
        yield return new WaitForSeconds(1.5f);
        EnableMouse();
    }
    IEnumerator DoNew()
    {
        DisableMouse();
        anim.Play("menuOut");
        yield return new WaitForSeconds(1.0f);
        EnableMouse();
        // Scene index 1 must be the intro scene.
        SceneManager.LoadScene(1);
    }

    IEnumerator DoQuit()
    {
        DisableMouse();
        anim.Play("menuOut");
        yield return new WaitForSeconds(1.0f);
        EnableMouse();
        // Application.Quit does nothing in the editor, so the fade plays and the menu stays.
        Application.Quit();
    }

    public void DisableMouse()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }


    public void EnableMouse()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void CheckFont()
    {
        // update settings to reflect in-game settings
        if (PersistentSettings.dyslexicFontEnabled)
        {
            // update the toggle
            myToggle.isOn = true;

            // switch text
            // we have to check every object because they might have been turned on/off
            // we don't have to turn the other font "off" because in the two cases where this is called it will always be right
            Text[] objects = FindObjectsOfType<Text>();
            foreach (Text obj in objects)
            {
                obj.font = PersistentSettings.dyslexicFont;
            }
        }
    }


    public void TorrolinSite()
    {
        Application.OpenURL("https://portfolio-one.example/");
    }

    public void EllazoSite()
    {
        Application.OpenURL("https://portfolio-two.example/");
    }
}
