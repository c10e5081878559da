// The Intro and Ending scenes as the example builds them, and
// the Timeline clip and track.
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// Unity's FindGameObjectsWithTag returns only active objects, so an object counts as shown
    /// only while it is active.
    /// </summary>
    static bool Shown(string name) => GameObject.FindGameObjectsWithTag("Untagged").Any(o => o.name == name);

    [Fact]
    public void IntroShowsTheCastleAndPretendersAtTheirLinesThenLoadsTheDay()
    {
        // Scene 1 is the Intro. The castle appears on the second line, the pretenders other than
        // Thorn five lines later, and the indicator two lines after that.
        Play.Load(1);
        Play.Do("next");
        Assert.False(Shown("Castle"));
        Play.Do("next");
        Assert.True(Shown("Castle"));
        Play.Do("next", "next", "next", "next", "next");
        Assert.True(new[] { "Rowan", "Adaro", "Borrum", "Elsinore" }.All(Shown) && !Shown("Thorn"));
        Play.Do("next", "next");
        Assert.True(Shown("Indicator"));
        Assert.Contains("[hidden] Indicator", Play.Do("next"));
        Assert.Contains("=== Scene 2: Day ===", Play.Do("next"));
    }

    [Fact]
    public void SkipEndsTheIntro()
    {
        Play.Load(1);
        // Skip prints the last intro line and moves on to the Day.
        Assert.Contains("[IntroText] The High Conclave awaits.", Play.Do("click Skip"));
        Assert.Equal("Day", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("Unanimous", "[shown] Squad")]
    [InlineData("Split", "[Winner] plays pretenderFadeOut")]
    public void EndingShowsTheSquadOnlyAfterAUnanimousWin(string winner, string atLineThree)
    {
        // The winner is set before loading, because the scene reads it as it starts.
        WhoWon.winner = winner;
        Play.Load(3);
        // The screen buffer lives for the whole run, so only the output after the last Scene 3
        // header belongs to this load.
        Assert.Contains("[shown] Winner: Rowan", Play.Screen.Split("=== Scene 3").Last());
        Assert.Contains(atLineThree, Play.Do("next", "next"));
        Assert.Contains("[hidden] Indicator", Play.Do("next"));
        Play.Do("click Restart");
        Assert.Equal("Day", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EndingMenuButtonLoadsTheMenuWithTheWinnersTalk()
    {
        WhoWon.winner = "Thorn";
        Play.Load(3);
        Assert.Contains("[EndingText] Thorn was chosen", Play.Do("next"));
        Play.Do("click Menu");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CinematicClipGivesACopyOfItsTemplateAndTheTrackBindsAnRPGTalk()
    {
        // The playable is created on a default graph with no owner. The behaviour it gives back
        // must exist and must be a separate object from the clip's template.
        var clip = new RPGTalkCinematicClip();
        var behaviour = ((ScriptPlayable<RPGTalkCinematicBehaviour>)clip.CreatePlayable(new PlayableGraph(), null)).GetBehaviour();
        Assert.NotNull(behaviour);
        Assert.NotSame(clip.template, behaviour);
        Assert.Equal(ClipCaps.None, clip.clipCaps);
        var binding = (TrackBindingTypeAttribute)typeof(RPGTalkCinematicTrack).GetCustomAttributes(typeof(TrackBindingTypeAttribute), false).Single();
        Assert.Equal(typeof(RPGTalk), binding.type);
    }
}
