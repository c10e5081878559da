// The Menu scene, played as the example builds it.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the Menu scene through Play clicks and selects, checking printed lines and the settings
/// carried into later scenes. PersistentSettings keeps the difficulty and font choice across loads.
/// Some tests reach the Day scene to see that a choice made in the menu still holds there.
/// </summary>
public class MenuTests
{
    [Fact]
    public void NewGamePlaysMenuOutThenLoadsTheIntroWithAClick()
    {
        Play.Load(0);
        string printed = Play.Do("click New Game");
        // The click sound and the menuOut animation are printed before the Intro scene loads.
        Assert.Matches("(?s)\\[sound\\] click.*\\[Menu\\] plays menuOut.*=== Scene 1: Intro ===", printed);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OptionsButtonShowsAndHidesTheOptions()
    {
        Play.Load(0);
        Assert.Contains("[shown] OptionsMenu", Play.Do("click Options"));
        Assert.Contains("[hidden] OptionsMenu", Play.Do("click Options"));
    }

    [Fact]
    public void DifficultyIsAddedToEveryPretendersRegardForRowan()
    {
        Play.Load(0);
        // Difficulty option 0 prints "Heavily assisted." and sets the modifier to 15.
        Assert.Contains("[QuestionText] Heavily assisted.", Play.Do("click Options", "select Difficulty 0"));
        Assert.Equal(15, PersistentSettings.difficultyModifier);

        Play.Load(2, seed: 7);
        int[] unassisted = Play.Gm.pretenders.OfType<NPC>().Select(n => n.affinities[0]).ToArray();
        Play.Load(2, seed: 7, difficulty: 15);
        // Both loads use seed 7, so the only change is the difficulty. Each regard for Rowan rises
        // by exactly 15; for example, 20 becomes 35.
        Assert.Equal(unassisted.Select(a => a + 15), Play.Gm.pretenders.OfType<NPC>().Select(n => n.affinities[0]));
    }

    [Fact]
    public void DyslexicFontSwapsTheShownTextsAndCarriesIntoTheIntro()
    {
        Play.Load(0);
        Play.Do("click Options", "click Dyslexic Font");
        Text label = Play.Get<Text>("Text");
        // The dyslexic font comes with size 12, and turning it off gives back Arial at 14.
        Assert.Equal(("OpenDyslexic", 12), (label.font.name, label.fontSize));
        Play.Do("click Dyslexic Font");
        Assert.Equal(("Arial", 14), (label.font.name, label.fontSize));

        Play.Do("click Dyslexic Font", "click New Game");
        // The font choice outlives the load, so texts in the Intro scene use it too.
        Assert.Equal("OpenDyslexic", Play.Get<Text>("IntroText").font.name);

        // The day card is shown after the Day starts, and a choice is made by the talk.
        Play.Do("click Skip", "next", "next", "click Elder", "next");
        Assert.Equal("OpenDyslexic", Play.Get<Text>("Number").font.name);
        Assert.Equal("OpenDyslexic", Play.Get<Text>("1").font.name);
    }

    [Fact]
    public void QuitEndsTheProgramAfterTheFade()
    {
        Play.Load(0);
        // The quit comes only after the menuOut animation has played.
        Assert.Matches("(?s)menuOut.*\\[quit\\]", Play.Do("click Quit"));
        Assert.True(EngineLoop.quit);
    }

    [Fact]
    public void CreditLinksOpenTheirAddresses()
    {
        Play.Load(0);
        Assert.Contains("[open URL] https://portfolio-one.example/", Play.Do("click Torrolin"));
        Assert.Contains("[open URL] https://portfolio-two.example/", Play.Do("click Ellazo"));
    }

    [Fact]
    public void EasterEggNeverPlaysOverAClipStillPlaying()
    {
        Play.Load(0);
        Button egg = Play.Get<Button>("Easter Egg");
        // Two invokes in a row give one egg sound, because the second one comes while the first
        // clip is still playing.
        int before = Regex.Matches(Play.Screen, "\\[sound\\] egg-").Count;
        egg.onClick.Invoke();
        egg.onClick.Invoke();
        Assert.Equal(before + 1, Regex.Matches(Play.Screen, "\\[sound\\] egg-").Count);
        // A click while that clip still plays prints no sound at all, and the next click plays one
        // of the three egg clips.
        Assert.DoesNotContain("[sound]", Play.Do("click Easter Egg"));
        Assert.Matches("\\[sound\\] egg-[123]", Play.Do("click Easter Egg"));
    }

    [Fact]
    public void TheMusicObjectStaysAcrossLoadsAndASecondCopyRemovesItself()
    {
        Play.Load(0);
        // Single requires exactly one Music object. After the menu is reloaded, the kept object is
        // still the same instance, so the new copy must have removed itself.
        GameObject music = GameObject.FindGameObjectsWithTag("Music").Single();
        Play.Load(1);
        Play.Load(0);
        Assert.Same(music, GameObject.FindGameObjectsWithTag("Music").Single());
    }

    [Fact]
    public void OverflowTurnsBestFitOnForATextWiderThanItsBox()
    {
        Play.Day();
        Text talk = Play.Get<Text>("TalkText");
        // By the stub's layout measure, 200 characters at the default size 14 come to 1400, far
        // wider than the default 100-wide rect, so best fit turns on. "short" comes to 35, so it
        // turns off.
        talk.text = new string('x', 200);
        Assert.Contains("[TalkText] best fit on", Play.Do("next"));
        talk.text = "short";
        Assert.Contains("[TalkText] best fit off", Play.Do("next"));
    }
}
