// Replacement for the RPGTalk dialogue package (not RPGTalk itself), written from its callers in
// this game: it plays the talks of the talk files (src/Talks), line by line, with their choices.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;

[System.Serializable]
public class RPGTalkVariable
{
    public string variableName;
    public string variableValue;
}

public class RPGTalkCinematicBehaviour : PlayableBehaviour
{
}

public class RPGTalk : MonoBehaviour
{
    public TextAsset txtToParse;
    public GameObject textUIObj;
    public RPGTalkVariable[] variables;
    public string speaker;
    public UnityEvent callback = new UnityEvent();
    public bool passWithMouse = true;
    public bool scrambleButtons;
    public int buttonDisabled = -1;
    public NPC currentNPC;
    [HideInInspector] public string lineToStart;
    [HideInInspector] public int cutscenePosition;

    public delegate void PlayNextAction();
    public event PlayNextAction OnPlayNext;

    List<string> lines;
    int nextLine;
    int disabledChoice = -1;
    readonly List<GameObject> choices = new List<GameObject>();

    // Plays the lines between the two label lines of txtToParse.
    public void NewTalk(string start, string end)
    {
        HideChoices();
        List<string> all = txtToParse.text.Split('\n').Select(l => l.Trim()).ToList();
        int first = all.IndexOf(start);
        int last = first < 0 ? -1 : all.IndexOf(end, first);
        if (last < 0)
        {
            lines = null;
            Debug.Log("RPGTalk: no talk " + start + " to " + end + " in " + txtToParse.name);
            return;
        }
        lines = all.GetRange(first + 1, last - first - 1).Where(l => l != "").ToList();
        lineToStart = start;
        // buttonDisabled, set just before, holds for this talk only.
        disabledChoice = buttonDisabled;
        buttonDisabled = -1;
        cutscenePosition = 0;
        nextLine = 0;
        PlayNext();
    }

    void Update()
    {
        if (passWithMouse && lines != null && choices.Count == 0 && Input.GetMouseButtonDown(0)) PlayNext();
    }

    void PlayNext()
    {
        if (nextLine >= lines.Count)
        {
            lines = null;
            callback?.Invoke();
            return;
        }
        Match question = Regex.Match(lines[nextLine], @"^\[question=(\w+)\](.*)$");
        Show(question.Success ? question.Groups[2].Value : lines[nextLine++]);
        if (!question.Success) return;
        var texts = new List<string>();
        while (++nextLine < lines.Count && lines[nextLine].StartsWith("[choice]")) texts.Add(lines[nextLine].Substring(8));
        var order = Enumerable.Range(0, texts.Count).ToList();
        if (scrambleButtons) order = order.OrderBy(i => Random.Range(0, 1000)).ToList();
        string id = question.Groups[1].Value;
        for (int shown = 0; shown < order.Count; shown++)
        {
            int index = order[shown];
            var choice = new GameObject((shown + 1).ToString());
            choice.transform.SetParent(transform);
            choice.AddComponent<Button>().interactable = index != disabledChoice;
            // A choice is styled like the talk's text box, in its font.
            Text words = choice.AddComponent<Text>();
            words.font = textUIObj.GetComponent<Text>().font;
            words.text = Fill(texts[index]);
            choice.GetComponent<Button>().onClick.AddListener(() => Choose(id, index));
            choices.Add(choice);
        }
    }

    // Writes one line: "Name: text" is said by Name, any other line by the speaker.
    void Show(string line)
    {
        Match said = Regex.Match(line, @"^([A-Z][\w ]{0,20}): (.*)$");
        string who = said.Success ? said.Groups[1].Value : speaker;
        string words = Fill(said.Success ? said.Groups[2].Value : line);
        textUIObj.GetComponent<Text>().text = string.IsNullOrEmpty(who) ? words : who + ": " + words;
        cutscenePosition++;
        OnPlayNext?.Invoke();
    }

    string Fill(string line)
    {
        foreach (RPGTalkVariable variable in variables) line = line.Replace(variable.variableName, variable.variableValue);
        return line;
    }

    void Choose(string id, int index)
    {
        HideChoices();
        List<string> before = lines;
        currentNPC.OnMadeChoice(id, index);
        if (lines == before && lines != null) PlayNext();
    }

    void HideChoices()
    {
        foreach (GameObject choice in choices) Destroy(choice);
        choices.Clear();
    }
}
