/*
 * Drives the title menu, the in-game manager and the player sound script through a simulated
 * engine, and checks selection, the sliding option panel, quitting, fading, scene loads and which
 * CRI cues start. Each test builds its objects with Obj and injects serialized fields with
 * Engine.Set before advancing frames with Step, Run or key holds. Cue starts are then read back
 * from the engine log. Cues and Title are shared helpers, and fields are always set before the
 * first frame is stepped.
 */
using System;
using System.Linq;
using CriWare;
using CriWare.Assets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleFlowTests : SceneTest
{
    /// <summary>
    /// Keeps only cue-start log lines, so assertions ignore any other logging; each line names the
    /// sheet, the cue id and the volume.
    /// </summary>
    static string[] Cues() => Engine.Log.Where(l => l.StartsWith("CRI start")).ToArray();

    /// <summary>
    /// The sheet name and id reappear in the log, e.g. Cue("title", 2) is logged as "title cue 2".
    /// </summary>
    static CriAtomCueReference Cue(string sheet, int id) => new CriAtomCueReference(new CriAtomAcbAsset(sheet), id);

    /// <summary>A click: the host calls the handler the scene wires to the button.</summary>
    static void Click(MonoBehaviour menu, string handler) => menu.GetType().GetMethod(handler).Invoke(menu, null);

    /// <summary>The title scene: an event system, the fade image, three buttons and the option panel
    /// parked at x = 1000.</summary>
    static MonoBehaviour Title(Type script)
    {
        // Created first so that EventSystem.current exists for the menu and for the selection
        // assertions.
        Obj("EventSystem", typeof(EventSystem));
        var menu = (MonoBehaviour)Obj("Menu").AddComponent(script);
        Engine.Set(menu, "bo", Obj("Fade", typeof(Image)).GetComponent<Image>());
        Engine.Set(menu, "firstButton", Obj("Start", typeof(Button)).GetComponent<Button>());
        Obj("Options", typeof(Button));
        Obj("Exit", typeof(Button));
        var panel = (RectTransform)Obj("OptionPanel", typeof(RectTransform)).transform;
        panel.anchoredPosition = new Vector2(1000, 0);
        Engine.Set(menu, "option", panel);
        Engine.Set(menu, "startCueReference", Cue("title", 1));
        // Only System_SceneManager gets a cursor cue; the field name is written exactly as the
        // script declares it, so Engine.Set finds it.
        if (script == typeof(System_SceneManager)) Engine.Set(menu, "cursorCueRecference", Cue("title", 2));
        return menu;
    }

    /// <summary>
    /// Runs the same flow against both title scripts; the only expected difference is whether the
    /// start cue plays.
    /// </summary>
    [Theory]
    [InlineData(typeof(System_SceneManager))]
    [InlineData(typeof(cri))]
    public void TitleMenuSelectsSlidesOptionsQuitsAndFadesIntoMain(Type script)
    {
        var menu = Title(script);
        var panel = (RectTransform)GameObject.Find("OptionPanel").transform;
        var fade = GameObject.Find("Fade").GetComponent<Image>();
        // One frame lets the menu select the first button, and the fade starts fully transparent.
        Engine.Step();
        Assert.Same(GameObject.Find("Start"), EventSystem.current.currentSelectedGameObject);
        Assert.Equal(0f, fade.color.a);

        Click(menu, "OnOptionsButtonPressed");
        Assert.Equal(0f, panel.anchoredPosition.x);
        Click(menu, "OnOptionsButtonPressed"); // already in: moves nothing
        Assert.Equal(0f, panel.anchoredPosition.x);
        Hold(KeyCode.Escape, 0.1f); // held over frames, it slides out once
        Assert.Equal(1000f, panel.anchoredPosition.x);
        // Slides the panel back in so JoystickButton1 can be checked as a second close key.
        Click(menu, "OnOptionsButtonPressed");
        Hold(KeyCode.JoystickButton1, 0.1f);
        Assert.Equal(1000f, panel.anchoredPosition.x);

        // Quit is checked before Start, and the empty cue list confirms that quitting plays
        // nothing.
        Click(menu, "OnExitButtonPressed");
        Assert.True(Engine.Quit);
        Assert.Empty(Cues());

        Click(menu, "OnStartButtonPressed");
        // System_SceneManager plays the start cue; cri holds one but never plays it
        Assert.Equal(script == typeof(cri) ? new string[0] : new[] { "CRI start: title cue 1 volume 1" }, Cues());
        Engine.Run(0.8f); // alpha 0.1 per 0.15 s
        // 0.8 s holds five full 0.15 s waits (0.75 s), so alpha is 5 × 0.1 = 0.5; the tolerance
        // absorbs float drift.
        Near(0.5f, fade.color.a, 0.001f);
        Engine.Run(0.8f);
        // At 1.6 s ten waits have made the image opaque black, but the load still waits for the
        // eleventh.
        Assert.Equal(new Color(0, 0, 0, 1), fade.color);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Engine.Run(0.1f); // 11 waits of 0.15 s = 1.65 s
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CursorCuePlaysOnlyWhenTheSelectionMovesToAnotherObject()
    {
        Title(typeof(System_SceneManager));
        Engine.Run(0.1f);
        Assert.Empty(Cues()); // the first button is the last selection already

        var es = EventSystem.current;
        // Options differs from the remembered Start button, so exactly one cursor cue plays.
        es.SetSelectedGameObject(GameObject.Find("Options"));
        Engine.Run(0.1f);
        Assert.Equal(new[] { "CRI start: title cue 2 volume 1" }, Cues());

        es.SetSelectedGameObject(null); // ignored: Options stays the last selection
        Engine.Step();
        // Reselecting Options matches the remembered object and plays nothing, while Exit differs
        // and adds the second cue.
        es.SetSelectedGameObject(GameObject.Find("Options"));
        Engine.Step();
        Assert.Single(Cues());
        es.SetSelectedGameObject(GameObject.Find("Exit"));
        Engine.Step();
        Assert.Equal(2, Cues().Length);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OptionCueSetInTheInspectorIsLoadedAndPlayedOnSelect()
    {
        var menu = Title(typeof(System_SceneManager));
        var voice = Cue("voice", 7);
        // Injected before the first frame; the test expects selection both to load the voice sheet
        // and to start cue 7.
        Engine.Set(menu, "cueReference", voice);
        Engine.Step();
        Click(menu, "OnOptionButtonSelected");
        Assert.True(voice.AcbAsset.Loaded);
        Assert.Equal(new[] { "CRI start: voice cue 7 volume 1" }, Cues());
    }

    [Fact]
    public void GameFlowStartsClearsDiesAndReturnsToTitle()
    {
        var player = Obj("Player");
        var move = player.AddComponent<Control_PlayerMove>();
        var shot = player.AddComponent<Control_PlayerShot>();
        // HP and boss flags are set by the test: their holder stays inactive
        var status = Obj("Status");
        status.SetActive(false);
        var hit = status.AddComponent<Control_PlayerHit>();
        var boss = status.AddComponent<BossHp>();
        Text start = Obj("StartText", typeof(Text)).GetComponent<Text>(),
            clear = Obj("ClearText", typeof(Text)).GetComponent<Text>(),
            death = Obj("DeathText", typeof(Text)).GetComponent<Text>();
        var gm = Obj("GameManager").AddComponent<System_GameManger>();
        Engine.Set(gm, "hit", hit);
        Engine.Set(gm, "bosshp", boss);
        Engine.Set(gm, "start", start);
        Engine.Set(gm, "clear", clear);
        Engine.Set(gm, "death", death);
        Engine.Set(gm, "bgmVolume", 0.4f);
        Engine.Set(gm, "bgmCue", Cue("bgm", 0));
        // Controls count as on only when the mover and the shooter are both enabled.
        bool Controls() => move.enabled && shot.enabled;

        Engine.Step(); // the mover, made first, flies one frame before it is switched off
        Vector3 parked = player.transform.position;
        // Before any key, the manager keeps both controls off, shows only the start text and
        // leaves the player in place.
        Engine.Run(0.5f);
        Assert.False(move.enabled || shot.enabled);
        Assert.True(start.enabled && !clear.enabled && !death.enabled);
        Assert.Equal(parked, player.transform.position);

        Hold(KeyCode.Return, 0.1f); // held for 6 frames: the BGM starts once
        Engine.Step();
        Assert.True(gm.isStart && Controls() && !start.enabled);
        Assert.Equal(new[] { "CRI start: bgm cue 0 volume 0.4" }, Cues());
        // Kept so that the death step can check that this same player was stopped.
        var bgm = Get<CriAtomExPlayer>(gm, "bgmPlayer");

        // A clear ends isStart, shows the clear text and turns off both controls.
        boss.isClear = true;
        Engine.Step();
        Assert.True(clear.enabled && !gm.isStart && !move.enabled && !shot.enabled);
        Input.SetKey(KeyCode.Return, true); // the clear check comes after the start keys
        Engine.Step();
        Assert.False(move.enabled || shot.enabled);

        // With the clear flag dropped and Return still held, controls come back, and the single
        // cue shows the BGM was not restarted.
        boss.isClear = false;
        Engine.Step();
        Input.SetKey(KeyCode.Return, false);
        Assert.True(Controls());
        Assert.Single(Cues());

        // Death shows its text, turns off the controls and stops the BGM player.
        hit.isDeath = true;
        Engine.Run(0.1f);
        Assert.True(death.enabled);
        Assert.False(move.enabled || shot.enabled);
        Assert.Equal(CriAtomExPlayer.Status.Stop, bgm.PlayerStatus);

        // JoystickButton8 alone keeps the scene; once 9 is held too, with 8 still down, Title
        // loads.
        Input.SetKey(KeyCode.JoystickButton8, true);
        Engine.Step();
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Input.SetKey(KeyCode.JoystickButton9, true);
        Engine.Step();
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayerSoundRollsOnButton0AndShootsOn3And15()
    {
        var sound = Obj("Player").AddComponent<playerSound>();
        Engine.Set(sound, "rollCue", Cue("player", 4));
        Engine.Set(sound, "shootCue", Cue("player", 5));
        Engine.Step();
        Hold(KeyCode.JoystickButton0, 0.1f); // one start per press
        Press(KeyCode.JoystickButton3);
        Press(KeyCode.JoystickButton15);
        // The roll cue is logged once for the held press, and each shoot button logs one cue 5.
        Assert.Equal(new[] { "CRI start: player cue 4 volume 1", "CRI start: player cue 5 volume 1",
            "CRI start: player cue 5 volume 1" }, Cues());
    }
}
