/*
 * Holds one participant's name, list index, elimination flag and the characters it voted against,
 * and on Start adopts the manager's masterTalk as its talk.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character : MonoBehaviour
{
    public GameManager gm;
    public RPGTalk myTalk;
    public string myName;
    public int myID;     // The indexes of all characters in the manager's lists

    [HideInInspector] public bool eliminated;

    public List<Character> votedAgainst;

    // Start is called before the first frame update
    public void Start()
    {
        myTalk = gm.masterTalk;
    }
}
