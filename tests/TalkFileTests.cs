// The talk files: every label the code starts, built as the code builds it, is in
// the file that is current when the code starts it.
using System;
using System.IO;
using System.Linq;
using Xunit;

public class TalkFileTests
{
    static void HasTalks(string file, params string[] labels)
    {
        // Reads the file from the Talks folder next to the test binaries and trims each line.
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Talks", file)).Select(l => l.Trim()).ToArray();
        foreach (string label in labels)
        {
            int start = Array.IndexOf(lines, label + "-start");
            // A label passes only if the file has a label-start line and, somewhere after it, a
            // label-end line.
            Assert.True(start >= 0 && Array.IndexOf(lines, label + "-end", start) > start, file + " lacks " + label);
        }
    }

    /// <summary>
    /// The rival labels are needed both in the Elder's file and in the pretenders' file.
    /// </summary>
    static readonly string[] rivalTalks = { "final-1", "won", "second" };

    [Fact]
    public void EveryLabelTheCodeStartsIsInItsFile()
    {
        HasTalks("Elder.txt", "welcome", "bye", "greet", "ready", "readied", "works", "lore", "places", "kingdoms", "domains", "powers",
            "faiths", "orgs", "history", "royal", "eveningstar", "glimmergreen", "murkenvale", "rivermoon", "arboreal", "hinterlands",
            "oversea", "windy", "blight", "diarchy", "goodmother", "hidden", "serpents", "wardens", "ash", "oldking", "castle", "conclave",
            "circle", "explain-1", "tied", "voted", "finalround", "case", "jury", "reveal");
        // Enumerable.Range(2, 3) gives elim-2, elim-3 and elim-4.
        HasTalks("Elder.txt", Enumerable.Range(2, 3).Select(n => "elim-" + n).Concat(rivalTalks).ToArray());

        HasTalks("Pretender.txt", "greet", "propose", "opinion", "considered", "bye", "jury-vote-1", "jury-novote-1", "jury-1a", "jury-1b", "jury-1c", "juried");
        HasTalks("Pretender.txt", new[] { "Adaro", "Borrum", "Elsinore", "Thorn" }.Select(n => n + "-first").Concat(rivalTalks).ToArray());
        HasTalks("Pretender.txt", Enumerable.Range(1, 3).SelectMany(n => new[] { n + "-opinions", n + "-votes" }).ToArray());
        // Three rounds times two keys times four suffixes give 24 labels, from aff-1x1 to
        // aff-3x2c.
        HasTalks("Pretender.txt", Enumerable.Range(1, 3).SelectMany(round => Enumerable.Range(1, 2).SelectMany(key => new[] { "", "a", "b", "c" }.Select(answer => "aff-" + round + "x" + key + answer))).ToArray());
        HasTalks("Pretender.txt", Enumerable.Range(1, 6).Select(n => "crush-" + n).ToArray());
        // For keys 1 and 2 this gives ally, rival and finalist labels plus finalevent-1a, -1b, -2a
        // and -2b.
        HasTalks("Pretender.txt", Enumerable.Range(1, 2).SelectMany(key => new[] { "ally-", "rival-", "finalist-" }.Select(t => t + key).Concat(new[] { "a", "b" }.Select(a => "finalevent-" + key + a))).ToArray());

        HasTalks("Intro.txt", "intro");
        // The labels here match the values WhoWon.winner can hold: a pretender's name, Split or
        // Unanimous.
        HasTalks("Ending.txt", "Adaro", "Borrum", "Elsinore", "Thorn", "Split", "Unanimous");
    }
}
