/*
 * Plays the ending for the result held in WhoWon.winner. After a fade-in it shows the matching
 * portrait and starts the dialogue block named after that result. OnPlayNext reacts to cutscene
 * positions 3 and 4 to change the picture and hide the arrow. The restart and menu buttons fade
 * out before loading scene 2 or scene 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndingScript : MonoBehaviour
{
    public Animator anim;
    public RPGTalk myTalk;
    public Image winnerImage;
    public Sprite[] pretenderSprites;
    public GameObject mySquad;
    // Start is called before the first frame update
    void Start()
    {
        // Subscribing here sends every line advance of this talk to OnPlayNext.
        myTalk.OnPlayNext += new RPGTalk.PlayNextAction(OnPlayNext);
        CheckFont();
        StartCoroutine(DoEnding());
    }

    public void OnPlayNext()
    {
        if (myTalk.cutscenePosition == 3) // switch to image with comment text (if any)
        {
            if (WhoWon.winner == "Unanimous")
            {
                mySquad.SetActive(true);
            }
            else
            {
                winnerImage.gameObject.GetComponent<Animator>().Play("pretenderFadeOut");
            }
        }
        else if (myTalk.cutscenePosition == 4) // remove next arrow during last line
        {
            myTalk.textUIObj.transform.Find("Indicator").gameObject.SetActive(false);
        }
    }

    public void RestartGame()
    {
        StartCoroutine(DoRestart());
    }

    public void ExitToMenu()
    {
        StartCoroutine(DoMenu());
    }

    private IEnumerator DoEnding()
    {
        anim.Play("endingIn");
        yield return new WaitForSeconds(0.9f);
        // For any other winner string the sprite keeps its scene value, but the image is still
        // shown and a talk named from that string still starts.
        if (WhoWon.winner == "Adaro" )
        {
            winnerImage.sprite = pretenderSprites[0];
        } else if (WhoWon.winner == "Borrum")
        {
            winnerImage.sprite = pretenderSprites[1];
        } else if ( WhoWon.winner == "Elsinore")
        {
            winnerImage.sprite = pretenderSprites[2];
        } else if ( WhoWon.winner == "Thorn")
        {
            winnerImage.sprite = pretenderSprites[3];
        } else if ( WhoWon.winner == "Split")
        {
            // Split and Unanimous share the fifth sprite. Only Unanimous later shows mySquad
            // instead of fading out.
            winnerImage.sprite = pretenderSprites[4];
        } else if (WhoWon.winner == "Unanimous") {
            winnerImage.sprite = pretenderSprites[4];
        }
        winnerImage.gameObject.SetActive(true);
        myTalk.NewTalk(WhoWon.winner + "-start", WhoWon.winner + "-end");
    }

    private IEnumerator DoRestart()
    {
        anim.Play("endingOut");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(2); //load day
    }

    private IEnumerator DoMenu()
    {
        anim.Play("endingOut");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(0); //load menu
    }

    public void CheckFont()
    {
        if (PersistentSettings.dyslexicFontEnabled)
        {
            var TextObjects = FindObjectsOfType<Text>();
            foreach (Text t in TextObjects)
            {
                t.font = PersistentSettings.dyslexicFont;
                // Each found Text shrinks by 2 points. The dialogue text, when it is among them,
                // loses 3 more for 5 in total.
                t.fontSize -= 2;
            }
            myTalk.textUIObj.GetComponent<Text>().fontSize -= 3;
        }
    }
}
