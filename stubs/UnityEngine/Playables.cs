// Stand-in for the Unity engine (not Unity): the Playables and Timeline types that the cinematic
// clip and track use.
using System;

namespace UnityEngine.Playables
{
    /// <summary>
    /// Imitates the Playables and Timeline types with no graph behind them: a Playable only carries
    /// a behaviour, and the attributes keep their arguments or nothing.
    /// </summary>
    public struct PlayableGraph
    {
    }

    public struct Playable
    {
        internal PlayableBehaviour behaviour;
    }

    public class PlayableBehaviour
    {
        internal PlayableBehaviour Copy()
        {
            return (PlayableBehaviour)MemberwiseClone();
        }
    }

    public abstract class PlayableAsset : Object
    {
        /// <summary>
        /// Unity declares CreatePlayable abstract. Here it is virtual, and the default gives a
        /// Playable with no behaviour.
        /// </summary>
        public virtual Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            return new Playable();
        }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        T behaviour;

        // The playable's behaviour is a copy of the template, as Unity clones it.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template)
        {
            return new ScriptPlayable<T> { behaviour = template == null ? new T() : (T)template.Copy() };
        }

        public T GetBehaviour()
        {
            return behaviour;
        }

        public static implicit operator Playable(ScriptPlayable<T> playable)
        {
            return new Playable { behaviour = playable.behaviour };
        }

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            return new ScriptPlayable<T> { behaviour = (T)playable.behaviour };
        }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    public enum ClipCaps
    {
        None = 0
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public abstract class TrackAsset : PlayableAsset
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public readonly Type inspectedType;

        public TrackClipTypeAttribute(Type clipClass)
        {
            inspectedType = clipClass;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public readonly Type type;

        public TrackBindingTypeAttribute(Type type)
        {
            this.type = type;
        }
    }
}
