using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
// RPGTalkCinematic: Track
// =======================

[TrackColor (0.8000001f, 0f, 0f)]
[TrackClipType(typeof (RPGTalkCinematicClip))]
[TrackBindingType(typeof(RPGTalk))]
public class RPGTalkCinematicTrack : TrackAsset
{
}
