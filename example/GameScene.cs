// The game's one scene, built in code as Unity's scene loader builds it: GameObjects, components and
// their serialized fields, private ones set by reflection. The start and the tests both drive it
// with frames at a fixed step and the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the components Build creates, so Screen, Command and the tests reach them by field rather
/// than by search; an instance is only good until the next Build, which unloads its objects.
/// </summary>
public class GameScene
{
    /// <summary>
    /// The length of every frame that Wait and the key commands step, in seconds: Wait(1) runs 50
    /// frames, and each key command runs exactly one.
    /// </summary>
    public const float Step = 0.02f;
    /// <summary>
    /// Index i ties together the clip, AudioSource and mixer group that Build makes for instrument
    /// i and the mixer parameter "Volume" plus its name; Screen reads audiosG[i] by the same index.
    /// </summary>
    public static readonly string[] Instruments = { "Piano", "Violin", "Violin2", "Viola", "Cello", "ContraBass" };

    // One speech a stop: the left side's phrases and the right side's. Stop 1 starts on the left.
    static readonly (string[] left, string[] right)[] Talks =
    {
        (new[] { "Where am I?" }, new[] { "You woke up at last." }),
        (new[] { "Who are you?" }, new[] { "A friend. Walk on." }),
        (new[] { "It follows us.", "Then I will listen." }, new[] { "Hear the violin?", "It always will." }),
        (new[] { "My feet hurt." }, new[] { "Halfway there." }),
        (new[] { "Only the music." }, new[] { "Do you remember?" }),
        (new[] { "I am ready." }, new[] { "One more stop." }),
        (new[] { "Let me think." }, new[] { "Now choose who you are." }),
    };

    public PlayerController player;
    public Animator playerAnimator, dialogueAnimator;
    public SpriteRenderer playerSprite;
    public Transform camera;
    public CanvasGroup dialoguePanel, button_CanvasGroup, buttonsCanvasGroup, lastMessage;
    public Image leftCharacter, rightCharacter, talkLeft, talkRight, finalImage;
    public TextMeshProUGUI speechText, lastMessageTxt;
    public GameObject credits;
    public ConversationManager conversation;
    public MusicManagerPrueba music;
    public AudioMixer mixer;
    public Text talkText, finalText;
    public GameObject[] panels;
    public ManagerInteractuable interactions;
    public Interactuable zone;
    public SistemTalk sistemTalk;

    /// <summary>
    /// A sprite carries only a name, which Screen prints and the tests compare, such as "elder" or
    /// "alone".
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Each call makes its own GameObject named like its argument, which lets Click find objects
    /// such as "Buttons" by that name.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>Sets serialized fields by name, private ones too, as Unity's loader does.</summary>
    public static T Serialize<T>(T target, params (string field, object value)[] fields)
    {
        // GetField searches the runtime type for a public or non-public instance field; a name it
        // does not find gives null, and SetValue on null throws NullReferenceException, so a
        // misspelt field fails during Build.
        foreach (var (field, value) in fields)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        // Returning the target lets one expression create, fill and store a component, as for
        // s.player.
        return target;
    }

    /// <summary>
    /// characterCanvas is looked up on the image's GameObject when Side runs, so its CanvasGroup
    /// must be added first; Build adds both before the loop that calls Side.
    /// </summary>
    static CharacterSpeech Side(Sprite sprite, string[] phrases, Color color, Image image) => new CharacterSpeech
    {
        characterSprite = sprite, characterSpeech = phrases.ToList(), characterTextColor = color,
        characterCanvas = image.GetComponent<CanvasGroup>(), characterImage = image
    };

    // The phrases alternate between the left (sprite) and the right (the hero), the left first.
    static Dialogue Talk(string sprite, bool election, params string[] phrases) => new Dialogue
    {
        Textos = phrases, Election = election,
        ids = phrases.Select((_, n) => new Personajes { sprite = Art(sprite), spriteOpuesto = Art("hero"), lado = n % 2 == 0 ? lado.izquierda : lado.derecha }).ToArray()
    };

    /// <summary>Unloads what ran before and loads the scene; its first frame runs on the first step.</summary>
    public static GameScene Build()
    {
        // Must come first: every new GameObject registers in the engine's object list, and Reset
        // clears the previous scene's objects, coroutines and touching pairs, along with input,
        // the clock and the active scene, so each Build starts at frame 0.
        Engine.Reset();
        var s = new GameScene();

        // Eight waypoints; the next line puts waypoint i at x = 2i, so they run from 0 to 14.
        var waypoints = Enumerable.Range(0, 8).Select(i => new GameObject("Waypoint" + i).transform).ToList();
        for (int i = 0; i < waypoints.Count; i++) waypoints[i].position = new Vector3(2 * i, 0, 0);
        var playerObject = new GameObject("Player") { tag = "Player" };
        s.playerAnimator = playerObject.AddComponent<Animator>();
        s.playerSprite = playerObject.AddComponent<SpriteRenderer>();
        s.playerSprite.sprite = Art("walker");
        // A non-trigger box of size 1 at the player's position; it can only touch the zone because
        // the zone is a trigger.
        playerObject.AddComponent<Collider>();
        // The linear curve from (0,0) to (1,1) returns its input clamped to 0..1, so
        // Evaluate(0.25) is 0.25 and Evaluate(2) is 1.
        s.player = Serialize(playerObject.AddComponent<PlayerController>(), ("waypoints", waypoints), ("maxTime", 1f),
            ("anim", AnimationCurve.Linear(0, 0, 1, 1)), ("animator", s.playerAnimator),
            ("option1", Art("ending1")), ("option2", Art("ending2")), ("spriteRenderer", s.playerSprite));

        var follow = Add<FollowPlayer>("Camera");
        follow.Player = playerObject.transform;
        follow.Offset = new Vector3(0, 1, -10);
        s.camera = follow.transform;
        Serialize(Add<GameManager>("GameManager"), ("playerController", s.player));

        // ConversationManager and UIManager share this object; a click on "Canvas" for a method
        // both declare runs ConversationManager's, since it was added first.
        var canvas = new GameObject("Canvas");
        s.conversation = canvas.AddComponent<ConversationManager>();
        s.conversation.characterColor = new Color(0.6f, 0.8f, 1, 1);
        s.dialoguePanel = Add<CanvasGroup>("DialoguePanel");
        s.speechText = Add<TextMeshProUGUI>("SpeechText");
        s.leftCharacter = Add<Image>("LeftCharacter");
        s.leftCharacter.gameObject.AddComponent<CanvasGroup>();
        s.rightCharacter = Add<Image>("RightCharacter");
        s.rightCharacter.gameObject.AddComponent<CanvasGroup>();
        // One Speech per entry of Talks, all writing into the same speechText and the same two
        // portrait Images; speech i shows sprite "guide" plus i on the right, so speech 2 uses
        // guide2.
        for (int i = 0; i < Talks.Length; i++)
            s.conversation.speechs.Add(new Speech
            {
                text = s.speechText, isRightCharFirst = i != 1,
                leftCharacter = Side(Art("hero"), Talks[i].left, new Color(1, 1, 1, 1), s.leftCharacter),
                rightCharacter = Side(Art("guide" + i), Talks[i].right, new Color(1, 0.8f, 0.2f, 1), s.rightCharacter),
            });
        s.button_CanvasGroup = Add<CanvasGroup>("ContinueButton");
        s.buttonsCanvasGroup = Add<CanvasGroup>("EndingButtons");
        s.lastMessageTxt = Add<TextMeshProUGUI>("LastMessage");
        s.lastMessage = s.lastMessageTxt.gameObject.AddComponent<CanvasGroup>();
        s.credits = new GameObject("Credits");
        Serialize(canvas.AddComponent<UIManager>(), ("canvasGroup", s.dialoguePanel), ("animCurve", AnimationCurve.Linear(0, 0, 1, 1)),
            ("maxTime", 0.5f), ("button_CanvasGroup", s.button_CanvasGroup), ("buttonsCanvasGroup", s.buttonsCanvasGroup),
            ("leftCharacter", s.leftCharacter), ("rightCharacter", s.rightCharacter), ("conversationManager", s.conversation),
            ("player", s.player), ("endPhrases", new List<string> { "You stay with the music.", "You walk on alone." }),
            ("lastMessageTxt", s.lastMessageTxt), ("lastMessageCanvasGroup", s.lastMessage), ("credits", s.credits));

        // The mixer has only these six parameters, each 0 until the next line sets them all to -80
        // dB, the value Screen prints before any music changes them.
        s.mixer = new AudioMixer(Instruments.Select(n => "Volume" + n).ToArray());
        foreach (var n in Instruments) s.mixer.SetFloat("Volume" + n, -80);
        s.music = Add<MusicManagerPrueba>("Music");
        // These three arrays follow Instruments order, so index i of one belongs with index i of
        // the others.
        s.music.clipsAudio = Instruments.Select(n => new AudioClip { name = n }).ToArray();
        s.music.audiosG = Instruments.Select(n => Add<AudioSource>(n)).ToArray();
        s.music.Audio = Instruments.Select(n => new AudioMixerGroup { name = n, audioMixer = s.mixer }).ToArray();

        // This order is the one Screen's "panels 0 1 2" line and the tests use; MaxbuttonManager
        // receives the same list below.
        s.panels = new[] { new GameObject("TalkPanel"), new GameObject("ChoicePanel"), new GameObject("FinalPanel") };
        s.talkText = Add<Text>("TalkText");
        s.talkLeft = Add<Image>("TalkLeft");
        s.talkRight = Add<Image>("TalkRight");
        // Texts and sprites pair by index: the answer test picks 2 and expects the second pair,
        // "The elder lets you go." with "alone".
        var final = Add<FinalTI>("Final");
        final.textofinal = s.finalText = Add<Text>("FinalText");
        final.imagenFinal = s.finalImage = Add<Image>("FinalImage");
        final.TextoFinal = new[] { "The elder keeps you company.", "The elder lets you go." };
        final.spritefinal = new[] { Art("together"), Art("alone") };

        // DialogueManager, the Animator and SistemTalk share this GameObject, so commands such as
        // "Dialogue ChooseAwnser 2" reach them through Click.
        var dialogue = new GameObject("Dialogue");
        var manager = dialogue.AddComponent<DialogueManager>();
        manager.imagenIzquierda = s.talkLeft;
        manager.ImagenDerecha = s.talkRight;
        manager.texto = s.talkText;
        manager.finalThislvlOption = final;
        s.dialogueAnimator = dialogue.AddComponent<Animator>();
        // The animator's one state carries this Descicion; its OnStateEnter runs on the first
        // frame the animator is live, so the oracle's first character is already shown after one
        // step.
        s.dialogueAnimator.behaviours.Add(new Descicion { Personaje = Talk("oracle", false, "Choose well, traveller.", "I will.") });
        // The decision test later sets FinishTalk to false the same way, and ChooseELection then
        // leaves DescicionNumber unchanged.
        s.sistemTalk = Serialize(dialogue.AddComponent<SistemTalk>(), ("FinishTalk", true));
        s.sistemTalk.anim = s.dialogueAnimator;
        Add<MaxbuttonManager>("Buttons").desactivateInStart = s.panels.ToList();
        s.interactions = Add<ManagerInteractuable>("Interactions");

        // A trigger box 1.5 wide placed on waypoint 7, at x = 14; with the player's box of 1 they
        // overlap while |x - 14| * 2 < 2.5, that is for x between 12.75 and 15.25.
        var zone = Add<Collider>("Zone");
        zone.isTrigger = true;
        zone.size = new Vector3(1.5f, 1.5f, 1.5f);
        zone.transform.position = waypoints[7].position;
        s.zone = zone.gameObject.AddComponent<Interactuable>();
        // The elder speaks the first and third phrases on the left and the hero the second on the
        // right; with Election true the tests see panel 1 shown at the end, with false all panels
        // hidden.
        s.zone.dialogoinINteract = Talk("elder", true, "You came all this way.", "I followed the music.", "Then choose.");
        return s;
    }

    public void Wait(float seconds)
    {
        // Rounds to whole frames: Wait(0.5) runs 25 steps, while Wait(0.01) gives 0.5, rounded to
        // even 0, so no frame runs; rounding instead of truncating keeps a quotient a hair under a
        // whole number, from float error, from losing a frame.
        for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Engine.Step(Step);
    }

    /// <summary>One typed command: wait S, e, r, or OBJECT METHOD [ARG].</summary>
    public void Command(string line)
    {
        // Empty entries are dropped, so extra spaces are ignored and a blank line does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            // The invariant culture makes "0.5" mean half a second on any machine; "wait" with no
            // number throws IndexOutOfRangeException, which Program prints before reading on.
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            // The key shows in GetKeyDown during exactly the frame stepped here, since each frame
            // moves pressed keys to down and clears them.
            case "e": Input.Press(KeyCode.E); Engine.Step(Step); break;
            case "r": Input.Press(KeyCode.R); Engine.Step(Step); break;
            // A line of one word throws IndexOutOfRangeException here.
            default: Click(words[0], words[1], words.Length > 2 ? words[2] : null); break;
        }
    }

    // A UI button's onClick: METHOD on a behaviour of the GameObject named OBJECT, with a number or a word.
    static void Click(string objectName, string methodName, string argument)
    {
        // Find sees only active, undestroyed objects, and of two with the same name it takes the
        // one created first.
        var target = GameObject.Find(objectName) ?? throw new ArgumentException("no GameObject " + objectName);
        // Behaviours are tried in the order they were added; only the first whose type has a
        // public method of that name is invoked.
        foreach (var behaviour in target.GetComponents<MonoBehaviour>())
        {
            var method = behaviour.GetType().GetMethod(methodName);
            if (method == null) continue;
            // The argument goes as an int when it parses as one, else as the word, or null when
            // none was given; Invoke always passes one argument, so a method without a parameter
            // fails here.
            try { method.Invoke(behaviour, new[] { int.TryParse(argument, out var n) ? n : (object)argument }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Throw(e.InnerException); }
            return;
        }
        throw new ArgumentException($"no {methodName} on {objectName}");
    }

    /// <summary>What the screen shows, a line for each thing on it.</summary>
    public List<(string what, string value)> Screen()
    {
        static string F(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);
        // The ?. checks only for a real null, not Object's overloaded equality, so a destroyed
        // sprite still shows its name.
        static string Name(UnityEngine.Object o) => o?.name ?? "-";
        var scene = SceneManager.GetActiveScene();
        // Program compares entries by this first string against what it last printed and prints
        // only changes, so these names must stay distinct.
        var screen = new List<(string, string)>
        {
            ("time", F(Time.time)),
            ("player", $"{player.transform.position} sprite {Name(playerSprite.sprite)} scale {player.transform.localScale} State {playerAnimator.GetInteger("State")}{(playerAnimator.enabled ? "" : " (Animator off)")}"),
            ("camera", camera.position.ToString()),
            ("dialogue panel alpha", F(dialoguePanel.alpha)),
            ("portraits", $"{Name(leftCharacter.sprite)} alpha {F(leftCharacter.GetComponent<CanvasGroup>().alpha)} | {Name(rightCharacter.sprite)} alpha {F(rightCharacter.GetComponent<CanvasGroup>().alpha)}"),
            ("speech", $"\"{speechText.text}\" in {speechText.color}"),
            ("choice panels alpha", $"button_CanvasGroup {F(button_CanvasGroup.alpha)} buttonsCanvasGroup {F(buttonsCanvasGroup.alpha)}"),
            ("last message", $"\"{lastMessageTxt.text}\" alpha {F(lastMessage.alpha)}"),
            ("credits", credits.activeSelf ? "shown" : "hidden"),
        };
        for (int i = 0; i < Instruments.Length; i++)
        {
            mixer.GetFloat("Volume" + Instruments[i], out var volume);
            screen.Add(("Volume" + Instruments[i], F(volume) + " dB"));
            // An instrument's time line is present only while its source plays, so it first
            // appears in the output when playback starts.
            if (music.audiosG[i].isPlaying) screen.Add((Instruments[i] + " time", F(music.audiosG[i].time)));
        }
        // The scene entry falls back to the build index when there is no name: "#0" after Build,
        // "#1" after loading build index 1.
        screen.AddRange(new[]
        {
            ("panels 0 1 2", string.Join(" ", panels.Select(p => p.activeSelf ? "shown" : "hidden"))),
            ("dialogue", $"\"{talkText.text}\""),
            ("dialogue portraits", $"{Name(talkLeft.sprite)} alpha {F(talkLeft.color.a)} | {Name(talkRight.sprite)} alpha {F(talkRight.color.a)}"),
            ("final", $"\"{finalText.text}\" {Name(finalImage.sprite)}"),
            ("InteraccionesTotales", interactions.InteraccionesTotales.ToString()),
            ("DescicionNumber", dialogueAnimator.GetInteger("DescicionNumber").ToString()),
            ("GoNextStateNoDescicion", dialogueAnimator.GetBool("GoNextStateNoDescicion").ToString()),
            ("scene", scene.name ?? "#" + scene.buildIndex),
        });
        return screen;
    }
}
