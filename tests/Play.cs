// Test helper: starts a scene as the example builds it and plays typed commands on the console
// screen, as a player would. The engine's state is global, as Unity's is, so tests run one by one.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static readonly StringWriter screen = new StringWriter();

    static Play()
    {
        Scenes.Register();
        ConsoleScreen.Out = screen;
    }

    public static void Load(int scene, int seed = 1, int difficulty = 0)
    {
        Time.timeScale = 1f;
        EngineLoop.quit = false;
        PersistentSettings.difficultyModifier = difficulty;
        PersistentSettings.dyslexicFontEnabled = false;
        UnityEngine.Random.InitState(seed);
        SceneManager.LoadScene(scene);
        EngineLoop.RunUntilIdle();
    }

    // Runs typed commands and gives back what the screen printed for them.
    public static string Do(params string[] commands)
    {
        int from = screen.GetStringBuilder().Length;
        foreach (string command in commands) ConsoleScreen.Do(command);
        string printed = screen.ToString().Substring(from);
        Assert.DoesNotContain("[error]", printed);
        return printed;
    }

    public static string Screen => screen.ToString();

    public static T Get<T>(string objectName = null) where T : Component
    {
        return Object.FindObjectsOfType<T>().First(c => objectName == null || c.name == objectName);
    }

    public static GameManager Gm => Get<GameManager>();

    public static NPC Npc(string name) => (NPC)Gm.FindByName(name);

    // The Day after the Elder's welcome.
    public static void Day(int seed = 1, int difficulty = 0)
    {
        Load(2, seed, difficulty);
        Do("next", "next");
    }

    // Makes every other living pretender plan against the named one (Rowan too), then calls and
    // plays the vote, with Rowan's vote against it, up to the end of the Elder's announcement.
    public static string Eliminate(string name)
    {
        Character loser = Gm.FindByName(name);
        var living = Gm.pretenders.OfType<NPC>().Where(p => !p.eliminated).ToList();
        foreach (NPC npc in living.Where(p => p != loser))
        {
            npc.affinities[loser.myID] = -100;
            npc.myPlan = new VoteOption(npc, npc, loser);
        }
        string printed = Do("click Elder", "next", "click 1", "click 1", "next", "next", "next", "click " + System.Math.Max(1, living.IndexOf(loser as NPC) + 1), "next", "click PlayerCard");
        for (int i = 1; i <= living.Count; i++) printed += Do("click Vote " + i + "/VoteCard");
        return printed + Do("next", "next");
    }

    // From the Day to the final case: Adaro, Borrum and Elsinore voted out, Thorn the rival, with
    // the given regard for Rowan through the final night.
    public static string ToFinal(int thornRegard = 0)
    {
        Day();
        Eliminate("Adaro");
        Eliminate("Borrum");
        Eliminate("Elsinore");
        Npc("Thorn").affinities[0] = thornRegard;
        return Do("next", "next", "next", "click 1", "next", "next");
    }
}
