// The four scenes built in code, as Unity would load them from their scene files: the objects,
// their components, the fields an inspector would fill and each button's onClick. Art and sound
// are blank named placeholders; the talk files are read from src/Talks as shipped.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the Menu, Intro, Day and Ending scenes in code under indexes 0 to 3: each builder creates
/// game objects, adds components, fills their public fields and adds click listeners. Register
/// gives the builders to SceneManager. When a scene loads, the engine loop runs its builder and
/// then enables the behaviours of the new active objects in the order they were added. Every object
/// is made through Obj, and the two static fields are shared by more than one scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One Font instance, given to each options panel's OptionsScript and to
    /// GameManager.dyslexiaFont, so all of them hold the same object.
    /// </summary>
    static readonly Font dyslexicFont = new Font("OpenDyslexic");
    /// <summary>
    /// The order matters: the Intro's pictures, the Day's characters and GameManager.charImages are
    /// all built in this order, so index 0 is Rowan, the PC, in each of them; the Ending lists its
    /// sprites in its own order, with Rowan last.
    /// </summary>
    static readonly string[] pretenderNames = { "Rowan", "Adaro", "Borrum", "Elsinore", "Thorn" };

    public static void Register()
    {
        // These are the indexes that LoadScene is called with; Program starts the game at 0, the
        // Menu.
        SceneManager.Register(0, "Menu", BuildMenu);
        SceneManager.Register(1, "Intro", BuildIntro);
        SceneManager.Register(2, "Day", BuildDay);
        SceneManager.Register(3, "Ending", BuildEnding);
    }

    /// <summary>
    /// Passing active as false creates the object hidden, so the scene load does not enable its
    /// behaviours.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static Text Words(string name, Transform parent, string words)
    {
        Text text = Obj(name, parent).AddComponent<Text>();
        text.text = words;
        return text;
    }

    /// <summary>
    /// With a null onClick, the caller adds the listeners itself, which lets the Menu put its click
    /// sound first. The label goes on a child named "Text", which the console reports under the
    /// button's name.
    /// </summary>
    static Button Button(string name, Transform parent, UnityAction onClick, string words = null)
    {
        Button button = Obj(name, parent).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        if (words != null) Words("Text", button.transform, words);
        return button;
    }

    /// <summary>
    /// The sprite is a blank Sprite that carries only a name, which the console prints when the
    /// picture is shown.
    /// </summary>
    static Image Picture(string name, Transform parent, string sprite = null, bool active = true)
    {
        Image image = Obj(name, parent, active).AddComponent<Image>();
        if (sprite != null) image.sprite = new Sprite { name = sprite };
        return image;
    }

    // A place the camera moves between: what stands under it can be clicked only while the camera
    // is there.
    static Transform Place(string name, Transform parent = null)
    {
        GameObject place = Obj(name, parent);
        // Clickability rests on this tag: the console compares the place's name with Camera.place,
        // so a place name must equal the string given to the camera, such as "Courtyard".
        place.tag = "Place";
        return place.transform;
    }

    static AudioClip Clip(string name, float length = 1f)
    {
        return new AudioClip { name = name, length = length };
    }

    static TextAsset TalkFile(string file)
    {
        // Each call reads the file again from the Talks folder beside the running program, so a
        // missing file throws while the scene is being built.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Talks", file))) { name = file };
    }

    // An RPGTalk with its text box (and the box's "Indicator" arrow) and the variables %0 to %5.
    static RPGTalk Talk(string name, string file, string textName, Transform parent = null)
    {
        RPGTalk talk = Obj(name, parent).AddComponent<RPGTalk>();
        talk.txtToParse = TalkFile(file);
        // The text box starts with empty text; RPGTalk writes each line of the talk into it.
        talk.textUIObj = Words(textName, talk.transform, "").gameObject;
        Picture("Indicator", talk.textUIObj.transform, "arrow");
        // The six variables start empty, so a %N that is still unset when a line is shown is
        // replaced by nothing.
        talk.variables = Enumerable.Range(0, 6).Select(i => new RPGTalkVariable { variableName = "%" + i, variableValue = "" }).ToArray();
        return talk;
    }

    static GameObject Camera(bool animated = false)
    {
        // The MainCamera tag is what lets Camera.main find it, and the console reads that camera's
        // place to decide what can be clicked. Only the Day passes animated, to get an Animator.
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        if (animated) camera.AddComponent<Animator>();
        return camera;
    }

    // The hidden options panel, the same in the Menu and the Day. Its FontChecker comes after
    // OptionsScript, whose Awake takes the default font from the panel's text.
    static Toggle Options(Transform parent)
    {
        // The panel is created hidden, so the scene load skips its behaviours; they wait until the
        // panel is shown.
        GameObject panel = Obj("OptionsMenu", parent, false);
        OptionsScript options = panel.AddComponent<OptionsScript>();
        options.myText = Words("QuestionText", panel.transform, "Choose a difficulty.");
        options.myDropdown = Obj("Difficulty", panel.transform).AddComponent<Dropdown>();
        // The entries are numbered 0 to 3 in this order, which are the numbers the console's
        // select command takes.
        options.myDropdown.options.AddRange(new[] { "Heavily assisted", "Lightly assisted", "Unassisted", "Handicapped" });
        options.myToggle = Obj("Dyslexic Font", panel.transform).AddComponent<Toggle>();
        // The listener drops the new value and calls ToggleFont on every change, whether the box
        // is turned on or off.
        options.myToggle.onValueChanged.AddListener(on => options.ToggleFont());
        Words("Label", options.myToggle.transform, "Dyslexia-friendly font");
        options.dysFont = dyslexicFont;
        panel.AddComponent<FontChecker>();
        // The toggle is a direct child of the panel, so callers reach the panel through its
        // parent.
        return options.myToggle;
    }

    static void BuildMenu()
    {
        Camera();
        // Tagged Music and given DontDestroyOnLoad, so that a later scene load, which removes the
        // Menu's other root objects, leaves it in place.
        GameObject music = Obj("Music");
        music.tag = "Music";
        music.AddComponent<AudioSource>();
        music.AddComponent<DontDestroyOnLoad>();

        GameObject menuObject = Obj("Menu");
        menuObject.AddComponent<Animator>();
        MenuScript menu = menuObject.AddComponent<MenuScript>();
        // Each menu button takes its label as both its object name and its text.
        foreach (var (name, action) in new (string, UnityAction)[] { ("New Game", menu.NewGame), ("Options", menu.ToggleOptions), ("Quit", menu.QuitGame), ("Torrolin", menu.TorrolinSite), ("Ellazo", menu.EllazoSite) })
        {
            Button button = Button(name, menuObject.transform, null, name);
            ButtonScript click = button.gameObject.AddComponent<ButtonScript>();
            click.clickSound = Clip("click", 0.2f);
            // The click sound listener is added before the action, so every click plays the sound
            // first.
            button.onClick.AddListener(click.DoClickSound);
            button.onClick.AddListener(action);
        }

        GameObject egg = Obj("Easter Egg");
        egg.AddComponent<AudioSource>();
        NotFurries notFurries = egg.AddComponent<NotFurries>();
        notFurries.myClips.AddRange(new[] { Clip("egg-1", 2f), Clip("egg-2", 2f), Clip("egg-3", 2f) });
        egg.AddComponent<Button>().onClick.AddListener(notFurries.PlayEasterEggClip);

        // The panel is built at the scene root, and the menu keeps a reference to both the toggle
        // and the panel.
        menu.myToggle = Options(null);
        menu.optionsMenu = menu.myToggle.transform.parent.gameObject;
    }

    static void BuildIntro()
    {
        Camera();
        GameObject introObject = Obj("Intro");
        introObject.AddComponent<Animator>();
        IntroScript intro = Obj("Story", introObject.transform).AddComponent<IntroScript>();
        // The castle and all five pretender pictures start hidden.
        intro.castle = Picture("Castle", introObject.transform, "castle", false).gameObject;
        intro.pretenderSprites = pretenderNames.Select(n => Picture(n, introObject.transform, n, false).gameObject).ToArray();
        intro.myTalk = Talk("Talk", "Intro.txt", "IntroText");
        // EndIntro is reached either when the talk's last line has passed or through the Skip
        // button.
        intro.myTalk.callback.AddListener(intro.EndIntro);
        Button("Skip", null, intro.EndIntro, "Skip");
    }

    static void BuildDay()
    {
        // The Day opens in the courtyard.
        Camera(true).GetComponent<Camera>().place = "Courtyard";
        GameManager gm = Obj("GameManager").AddComponent<GameManager>();
        Transform canvas = Obj("Canvas").transform;

        // The day card starts hidden, with an empty Number text.
        gm.dayCard = Obj("DayCard", canvas, false);
        gm.dayCard.AddComponent<Animator>();
        gm.dayCard.AddComponent<FontChecker>();
        Words("Number", gm.dayCard.transform, "");
        Obj("MasterFade", canvas).AddComponent<Animator>();

        // The pause menu starts hidden, and its buttons call PauseScript directly.
        GameObject pause = Obj("PauseMenu", canvas, false);
        PauseScript pauseScript = pause.AddComponent<PauseScript>();
        pauseScript.gm = gm;
        pause.AddComponent<FontChecker>();
        Button("Resume", pause.transform, pauseScript.Resume, "Resume");
        Button("Restart", pause.transform, pauseScript.Restart, "Restart");
        Button("Menu", pause.transform, pauseScript.ExitToMenu, "Main menu");
        Button("Desktop", pause.transform, pauseScript.ExitToDesktop, "Quit to desktop");
        gm.fontToggle = Options(canvas);
        GameObject options = gm.fontToggle.transform.parent.gameObject;
        // This button shows the Day's options panel by activating it, without going through
        // OptionsScript.
        Button("Options", pause.transform, () => options.SetActive(true), "Options");

        gm.masterTalk = Talk("Talk", "Elder.txt", "TalkText", canvas);
        // The text box is given a fixed 1200 by 100 rect before the OverflowHandler is added to
        // it.
        gm.masterTalk.textUIObj.GetComponent<RectTransform>().rect = new Rect(0, 0, 1200, 100);
        gm.masterTalk.textUIObj.AddComponent<OverflowHandler>();

        gm.playerCard = Button("PlayerCard", canvas, gm.RevealPlayerVote, "click to reveal").gameObject;
        gm.playerCard.SetActive(false);
        gm.playerCard.AddComponent<FontChecker>();
        // Four hidden cards, Vote 1 to Vote 4, each with a VoteCard button that gets no listener
        // here and an empty Reaction text. Because "VoteCard" alone is not unique, the console
        // names them by path, as in "Vote 2/VoteCard".
        gm.voters = new VoteProxy[4];
        for (int i = 0; i < 4; i++)
        {
            Image card = Picture("Vote " + (i + 1), canvas, null, false);
            gm.voters[i] = card.gameObject.AddComponent<VoteProxy>();
            card.gameObject.AddComponent<FontChecker>();
            Button reveal = Button("VoteCard", card.transform, null, "click to reveal");
            Words("Reaction", reveal.transform, "");
        }
        // Three hidden pictures, Eliminated 1 to 3, stored in that order.
        gm.eliminateds = Enumerable.Range(1, 3).Select(i => Picture("Eliminated " + i, canvas, null, false).gameObject.AddComponent<EliminatedProxy>()).ToArray();
        // The balcony is a Place, so the council cards and the elder portrait can be clicked only
        // while the camera stands there.
        Transform balcony = Place("Balcony", canvas);
        gm.councils = new CouncilProxy[3];
        for (int i = 0; i < 3; i++)
        {
            Image card = Picture("Council " + (i + 1), balcony);
            CouncilProxy council = gm.councils[i] = card.gameObject.AddComponent<CouncilProxy>();
            // Clicking the card itself starts the council member's talk, while the hidden VoteCard
            // under it reveals that member's vote.
            card.gameObject.AddComponent<Button>().onClick.AddListener(council.Talk);
            GameObject vote = Button("VoteCard", card.transform, council.RevealVote, "click to reveal").gameObject;
            vote.SetActive(false);
            vote.AddComponent<FontChecker>();
        }
        ElderProxy portrait = Picture("Elder Portrait", balcony, "elder").gameObject.AddComponent<ElderProxy>();
        portrait.gameObject.AddComponent<Button>().onClick.AddListener(portrait.Talk);
        gm.rival = Picture("Rival", canvas, null, false);
        gm.finalist = Picture("Finalist", canvas);
        // The array holds the objects in the order Up, Even, Down.
        gm.affinityReactionObj = new[] { "Reaction Up", "Reaction Even", "Reaction Down" }.Select(n => Obj(n, canvas)).ToArray();
        foreach (GameObject reaction in gm.affinityReactionObj) reaction.AddComponent<Animator>();

        // The courtyard is a root Place, and the camera starts in it, so the pretenders and the
        // elder can be clicked from the first frame.
        Transform courtyard = Place("Courtyard");
        gm.charHolder = Obj("Pretenders", courtyard).transform;
        // The file is read once and used for both entries of every NPC, so all the NPCs share one
        // TextAsset.
        TextAsset pretenderTalk = TalkFile("Pretender.txt");
        foreach (string name in pretenderNames)
        {
            GameObject body = Obj(name, gm.charHolder);
            // With pretenderNames as given, only "Thorn" reaches the default arm.
            Character character = name switch
            {
                "Rowan" => body.AddComponent<PC>(),
                "Adaro" => body.AddComponent<Adaro>(),
                "Borrum" => body.AddComponent<Borrum>(),
                "Elsinore" => body.AddComponent<Elsinore>(),
                _ => body.AddComponent<Thorn>(),
            };
            character.gm = gm;
            // Only characters whose class is an NPC get talk text and a click that greets.
            if (character is NPC npc)
            {
                npc.myText = new[] { pretenderTalk, pretenderTalk };
                body.AddComponent<Button>().onClick.AddListener(npc.Greet);
            }
        }
        // A chained assignment, so GameManager and the portrait hold the same Elder. The Elder
        // stands in the courtyard, while its portrait hangs on the balcony.
        gm.myElder = portrait.myElder = Obj("Elder", courtyard).AddComponent<Elder>();
        gm.myElder.gm = gm;
        gm.myElder.myText = new[] { TalkFile("Elder.txt") };
        gm.myElder.gameObject.AddComponent<Button>().onClick.AddListener(gm.myElder.Greet);

        // These are new blank sprites, in pretenderNames order, separate from the Intro's
        // pictures.
        gm.charImages = pretenderNames.Select(n => new Sprite { name = n }).ToArray();
        gm.openPause = Clip("pause-open");
        gm.closePause = Clip("pause-close");
        gm.dyslexiaFont = dyslexicFont;
    }

    static void BuildEnding()
    {
        Camera();
        GameObject endingObject = Obj("Ending");
        EndingScript ending = endingObject.AddComponent<EndingScript>();
        ending.anim = endingObject.AddComponent<Animator>();
        ending.winnerImage = Picture("Winner", endingObject.transform, null, false);
        ending.winnerImage.gameObject.AddComponent<Animator>();
        // The order differs from the Day's, so an index here does not match pretenderNames: for
        // example, 0 is Adaro and 4 is Rowan.
        ending.pretenderSprites = new[] { "Adaro", "Borrum", "Elsinore", "Thorn", "Rowan" }.Select(n => new Sprite { name = n }).ToArray();
        ending.mySquad = Picture("Squad", endingObject.transform, "squad", false).gameObject;
        ending.myTalk = Talk("Talk", "Ending.txt", "EndingText");
        Button("Restart", null, ending.RestartGame, "Play again");
        Button("Menu", null, ending.ExitToMenu, "Main menu");
    }
}
