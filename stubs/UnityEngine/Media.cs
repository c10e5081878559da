// Stand-in for the Unity engine (not Unity): assets are named placeholders; animations and sounds
// are lines on the console screen.
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class Animator : MonoBehaviour
    {
        public void Play(string stateName)
        {
            ConsoleScreen.Print("[" + ConsoleScreen.Label(gameObject) + "] plays " + stateName);
            Match move = Regex.Match(stateName, "To([A-Z]\\w*)$");
            if (move.Success && GetComponent<Camera>() is Camera camera) camera.place = move.Groups[1].Value;
        }
    }

    public class AudioSource : MonoBehaviour
    {
        float until;

        // True while a clip plays, for the clip's length.
        public bool isPlaying
        {
            get { return Time.unscaledTime < until; }
        }

        public void PlayOneShot(AudioClip clip)
        {
            ConsoleScreen.Print("[sound] " + clip.name);
            until = Time.unscaledTime + clip.length;
            if (until > EngineLoop.soundsUntil) EngineLoop.soundsUntil = until;
        }
    }
}
