using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Plays the intro talk, shows the castle and the pretender sprites at set talk steps, then loads
/// the next scene.
/// </summary>
public class IntroScript : MonoBehaviour
{

    Animator anim;
    public RPGTalk myTalk;

    public GameObject[] pretenderSprites;
    public GameObject castle;
    void Start()
    {
        anim = transform.parent.gameObject.GetComponent<Animator>();

        // execute callback on talk call
        myTalk.OnPlayNext += OnPlayNext;

        CheckFont();
        StartCoroutine(DoIntro());
    }

    // this triggers sprites/movement for specfic talk boxes
    public void OnPlayNext()
    {
        // castle
        if (myTalk.cutscenePosition == 3)
        {
            castle.SetActive(true);
        }
        // Rowan Sprite
        else if (myTalk.cutscenePosition == 5)
        {
            pretenderSprites[0].SetActive(true);
        }
        // Adaro Sprite
        else if (myTalk.cutscenePosition == 6)
        {
            pretenderSprites[1].SetActive(true);
        }
        // Borrum Sprite
        else if (myTalk.cutscenePosition == 7)
        {
            pretenderSprites[2].SetActive(true);
        }
        // Elsinore Sprite
        else if (myTalk.cutscenePosition == 8)
        {
            pretenderSprites[3].SetActive(true);
        }
        // Thorn Sprite
        else if (myTalk.cutscenePosition == 9)
        {
            pretenderSprites[4].SetActive(true);
        }


        // hide arrow at end
        else if(myTalk.cutscenePosition == 11)
        {
            // The talk box must have a child named "Indicator".
            myTalk.textUIObj.transform.Find("Indicator").gameObject.SetActive(false);
        }
    }

    public void EndIntro()
    {
        myTalk.textUIObj.GetComponent<Text>().text = "The High Conclave awaits.";
        StartCoroutine(SkipIntro());
    }

    // do one and the other, just generalizing the two
    IEnumerator SkipIntro()
    {
        anim.Play("introOut");
        yield return new WaitForSeconds(1.5f);
        // Scene index 2 must be the main game scene.
        SceneManager.LoadScene(2);
    }

    IEnumerator DoIntro()
    {
        anim.Play("introIn");
        yield return new WaitForSeconds(0.9f);
        myTalk.NewTalk("intro-start", "intro-end");
    }

    public void CheckFont()
    {
        // checks dyslexia-friendly font preferences and applies them if necessary
        // if default font is enabled, no changes need to be made
        if (PersistentSettings.dyslexicFontEnabled)
        {
            Text[] texts = FindObjectsOfType<Text>();
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].font = PersistentSettings.dyslexicFont;
                // This also lowers every size by 2; running it twice would shrink the text again.
                texts[i].fontSize = texts[i].fontSize - 2;
            }
        }
    }
}
