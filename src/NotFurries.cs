/*
 * Plays a random clip from myClips on this object's AudioSource, and does nothing while a clip is
 * still playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotFurries : MonoBehaviour
{
	private AudioSource mySource;
	public List<AudioClip> myClips;

    private void Awake()
    {
        mySource = GetComponent<AudioSource>();
    }

    public void PlayEasterEggClip()
	{
		int clip = Random.Range(0, myClips.Count);
		if (!mySource.isPlaying)
		{
			mySource.PlayOneShot(myClips[clip]);
		}
		
	}
}
