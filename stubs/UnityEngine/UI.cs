// Stand-in for the Unity engine (not Unity): the UI parts the scripts use. A shown text's new words
// and a set sprite are printed on the console screen.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates the UI components as plain fields and properties that print to ConsoleScreen while
    /// the object is active. Toggle and Dropdown invoke their event only when the value changes.
    /// </summary>
    public class Text : MonoBehaviour
    {
        static readonly Font arial = new Font("Arial");
        static readonly Material defaultMaterial = new Material { name = "Default UI Material" };

        string words = "";
        bool bestFit;
        Material ownMaterial;

        public Font font = arial;
        public int fontSize = 14;

        public string text
        {
            get { return words; }
            set
            {
                words = value ?? "";
                if (gameObject.activeInHierarchy) ConsoleScreen.Said(this);
            }
        }

        public Material material
        {
            get { return ownMaterial ?? defaultMaterial; }
            set { ownMaterial = value; }
        }

        public bool resizeTextForBestFit
        {
            get { return bestFit; }
            set
            {
                if (bestFit != value && gameObject.activeInHierarchy) ConsoleScreen.Print("[" + ConsoleScreen.Label(gameObject) + "] best fit " + (value ? "on" : "off"));
                bestFit = value;
            }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : MonoBehaviour
    {
        Sprite shown;

        public Sprite sprite
        {
            get { return shown; }
            set
            {
                shown = value;
                if (gameObject.activeInHierarchy) ConsoleScreen.Print("[" + ConsoleScreen.Label(gameObject) + "] shows " + value?.name);
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : MonoBehaviour
    {
        int chosen;
        public List<string> options = new List<string>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get { return chosen; }
            set
            {
                if (chosen == value) return;
                chosen = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public static class LayoutUtility
    {
        // Half the font size for each character of the text on that object.
        public static float GetPreferredWidth(RectTransform rect)
        {
            // Unity asks the object's layout elements. This stub gives 0 when there is no Text.
            Text text = rect.GetComponent<Text>();
            return text == null ? 0 : text.text.Length * text.fontSize * 0.5f;
        }
    }
}
