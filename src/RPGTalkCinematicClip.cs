/*
 * Timeline clip asset that hands its serialized template behaviour to ScriptPlayable.Create when
 * the graph is built, and reports ClipCaps.None so clips advertise no extra capabilities.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
// RPGTalkCinematic: Clip
// ======================

[System.Serializable]
public class RPGTalkCinematicClip : PlayableAsset, ITimelineClipAsset
{
    public RPGTalkCinematicBehaviour template = new RPGTalkCinematicBehaviour();

    public ClipCaps clipCaps
    {
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        return ScriptPlayable<RPGTalkCinematicBehaviour>.Create(graph, template);
    }
}
