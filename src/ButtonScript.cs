/*
 * Plays the assigned click clip as a one-shot on the main camera's AudioSource, which Start must
 * fetch before DoClickSound runs.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour
{
    private AudioSource mySource;
    public AudioClip clickSound;

    // Start is called before the first frame update
    void Start()
    {
        mySource = Camera.main.GetComponent<AudioSource>();
    }

    public void DoClickSound()
    {
        // Throws if Start found no AudioSource on the main camera, since mySource stays null.
        mySource.PlayOneShot(clickSound);
    }
}
