/*
 * Drives the example host the way typed commands would, through Program.Boot and Program.Do, and
 * then checks the engine's log, which objects are active and the values of component fields.
 * Engine, Input, PlayerPrefs and the move class's counters are static, so tests run one at a time,
 * and the constructor reboots to a fresh main menu before each test. Waits are given in seconds
 * and run as frames of 0.02 s. Many assertions therefore pin the exact frame at which something
 * happens by checking one frame before it and one frame after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, through the start's scenes and commands, then the rules they rest on.
public class GameTests
{
    const string Store = "URL: https://play.google.com/store/apps/";
    static readonly string[] Pages = { Store + "details?id=com.example.thisgame", Store + "developer?id=Example+Game+Studio",
        Store + "details?id=com.example.gameone", Store + "details?id=com.example.gametwo", Store + "details?id=com.example.gamethree" };

    public GameTests() => Program.Boot();

    static void Do(params string[] lines) { foreach (var line in lines) Program.Do(line); }
    /// <summary>
    /// Each line only has to appear somewhere in the log, so these checks ignore order and repeats.
    /// </summary>
    static void Logged(params string[] lines) { foreach (var line in lines) Assert.Contains(line, Engine.log); }
    static T Get<T>(string name) where T : Component => Program.Find(name).GetComponent<T>();
    /// <summary>
    /// Both level setups use the same object names, so this is true if any object of that name is
    /// active.
    /// </summary>
    static bool Shown(string name) => Engine.objects.Any(g => g.name == name && g.activeInHierarchy);

    [Fact]
    public void MenuOpens()
    {
        // 3.3 s is 165 frames. The ad test below fails on this frame and passes one frame later,
        // which pins the interstitial to frame 166.
        Do("wait 3.3");
        Logged("sound: Menu plays", "analytics: session", "analytics: screen MainMenu", "heyzap: start YOUR_HEYZAP_PUBLISHER_ID");
        Assert.True(Shown("Ads"));
        Assert.Equal(0, Get<AdMob>("Admob").interstitialsShown);
        Do("wait 0.02");
        Assert.Equal(1, Get<AdMob>("Admob").interstitialsShown);
    }

    [Fact]
    public void PlayLoadsMissionSelection()
    {
        // 0.18 s is 9 frames, which is enough for the click but one frame short of the scene load
        // that the next wait brings.
        Do("send Menu Play", "wait 0.18");
        Logged("sound: Menu plays click once");
        Assert.DoesNotContain("scene: MissionSelection", Engine.log);
        Do("wait 0.02");
        Logged("scene: MissionSelection");
        Program.Boot();
        // Calling the fader's callback directly skips the fade, so the load comes after a single
        // frame.
        Do("send Menu PlayFaderCompleteCB", "wait 0.02");
        Logged("scene: MissionSelection");
    }

    [Fact]
    public void SettingsOpensUnderTheMenuAndEscapeClosesIt()
    {
        Do("send Menu settingPressed", "wait 0.2");
        Assert.Same(Program.Find("Menu").transform, Program.Find("Settings(Clone)").transform.parent);
        Do("key escape");
        Assert.False(Shown("Settings(Clone)") || Shown("QuitUI(Clone)"));
    }

    [Fact]
    public void StorePagesOpen()
    {
        Do("send Menu ratePressed", "send Menu moreGamesPressed", "send Menu Game1Pressed", "send Menu Game2Pressed", "send Menu Game3Pressed");
        // Only 3 of the 5 store pages open at once; the other two appear within the next 10
        // frames.
        Assert.Equal(3, Engine.log.Count(l => l.StartsWith("URL:")));
        Do("wait 0.2");
        Logged(Pages);
    }

    [Fact]
    public void QuitDialog()
    {
        Do("send Menu CrossPressed");
        Assert.Same(Program.Find("Menu").transform, Program.Find("QuitUI(Clone)").transform.parent);
        // Opening the quit dialog asks for one interstitial.
        Assert.Equal(1, Get<AdMob>("Admob").interstitialsShown);
        // Escape toggles the dialog: the first press closes it and the second opens it again.
        Do("key escape");
        Assert.False(Shown("QuitUI(Clone)"));
        Do("key escape");
        Assert.True(Shown("QuitUI(Clone)"));
        Do("send QuitUI(Clone) NoPressed", "wait 0.02");
        Assert.False(Shown("QuitUI(Clone)"));
        Do("key escape", "send QuitUI(Clone) RateUsPressed", "send QuitUI(Clone) MoreGamesPressed", "send QuitUI(Clone) Game1Pressed",
            "send QuitUI(Clone) Game2Pressed", "send QuitUI(Clone) Game3Pressed", "send QuitUI(Clone) YesPressed");
        Logged(Pages);
        Logged("quit");
    }

    [Fact]
    public void AdRemovalIsKeptAndOnlyForIdZero()
    {
        // A purchase callback with id 1 plays the click, but the ads stay and the pref stays 0;
        // only id 0 removes them.
        Do("send Menu buyAddsPressed", "send Menu PurchaseSuccesCb 1", "wait 0.02");
        Logged("sound: Menu plays click once");
        Assert.True(Shown("Ads"));
        Assert.Equal(0, PlayerPrefs.GetInt("AddsBought", 0));
        Do("send Menu PurchaseSuccesCb 0", "wait 0.02");
        Assert.False(Shown("Ads"));
        Assert.Equal(1, PlayerPrefs.GetInt("AddsBought", 0));
        // The load is queued, so the first of the two frames performs it and the second lets the
        // new menu start, which still hides the ads because of the stored pref.
        Application.LoadLevel("MainMenu");
        Do("wait 0.04");
        Assert.Equal(2, Engine.log.Count(l => l == "scene: MainMenu"));
        Assert.False(Shown("Ads"));
    }

    [Fact]
    public void LevelStartsAtItsSetup()
    {
        // One frame after the command the GamePlay scene has been built and Level2's points have
        // been applied.
        Do("level 2", "wait 0.02");
        var level = Program.Find("Level2").GetComponent<LevelMetaGamePlay>();
        Assert.False(Shown("Level1"));
        Assert.Equal(level.playerPOs.position, Program.Find("Heli").transform.position);
        Assert.Equal(level.fireCarPOs.position, Program.Find("FireCar").transform.position);
        Assert.Equal(level.firstcamTransform.position, Program.Find("FirstCam").transform.position);
        Assert.Same(level.target.gameObject, Get<HeliController>("Heli").target);
        // Level2's 1 minute appears here as 60.
        Assert.Equal(60, Get<SceneController>("SceneController").totalTime);
        Assert.False(Shown("Controls1") || Shown("Controls2"));
        Do("wait 2.38");
        Assert.True(Shown("Loading"));
        Assert.Equal(1, Get<UISlider>("LoadingBar").value);
        Do("wait 0.02");
        Assert.False(Shown("Loading"));
        Do("wait 3.52");
        Assert.True(Shown("Controls1") && Shown("Controls2"));
        // Under a minute the label has a leading space in place of minutes.
        Assert.Equal(" 00:59", Get<UILabel>("Time").text);
        Logged("analytics: screen Game Play");
    }

    [Fact]
    public void TimeRunsOutThroughEachLabelFormat()
    {
        Do("level 2", "wait 5.9");
        var seen = new HashSet<string>();
        // Up to 3100 frames, 62 s, is more than Level2's minute, so the loop ends at game over
        // unless the timer is broken.
        for (int i = 0; i < 3100 && !Shown("GameOver"); i++)
        {
            Do("wait 0.02");
            seen.Add(Get<UILabel>("Time").text);
        }
        Assert.Equal(" 00:00", Get<UILabel>("Time").text);
        Assert.Contains(" 00:45", seen);
        Assert.Contains(" 00:07", seen);
        Assert.False(Shown("Controls1") || Shown("Controls2"));
        // The event value is the level number, 2 here.
        Logged("analytics: event LevelStatus/Failed//2");
        Do("send SceneController hideGameOverControls");
        Assert.False(Shown("GameOverControls"));
    }

    [Fact]
    public void TimeOverAMinuteShowsMinutes()
    {
        // Level1 lasts 5 minutes, so the clock shows 04:59 here and 04:05 after 54.5 s more, 54
        // whole seconds lower.
        Do("level 1", "wait 5.94");
        Assert.Equal("04:59", Get<UILabel>("Time").text);
        Do("wait 54.5");
        Assert.Equal("04:05", Get<UILabel>("Time").text);
    }

    [Fact]
    public void RescueCompletesTheLevelAt100()
    {
        Do("level 1", "wait 6");
        for (int i = 0; i < 7; i++) Do("send SceneController incrementRescued");
        Assert.Equal("1%", Get<UILabel>("Rescued").text);
        int calls = 7;
        // The loop allows up to 1100 calls. Reaching 100% takes 1000 or 1001 calls, about 0.1
        // each, because summing floats can leave the total just short after 1000.
        for (; calls < 1100 && !Shown("LevelComplete"); calls++) Do("send SceneController incrementRescued");
        Assert.InRange(calls, 1000, 1001);
        Assert.Equal("100%", Get<UILabel>("Rescued").text);
        Assert.False(Shown("Controls1") || Shown("Controls2"));
        Logged("analytics: event LevelStatus/Completed//1");
        float rescued = Get<SceneController>("SceneController").rescued;
        // After completion another call must change neither the count nor the analytics, so the
        // Completed event is logged once.
        Do("send SceneController incrementRescued");
        Assert.Equal(rescued, Get<SceneController>("SceneController").rescued);
        Assert.Single(Engine.log, l => l.Contains("Completed"));
    }

    [Fact]
    public void SmokeGetsLighterFrom50And80And95()
    {
        Do("level 1");
        var smoke = Program.Find("Level1").GetComponent<LevelMetaGamePlay>().particles;
        float RescueUntil(Func<bool> stage)
        {
            for (int i = 0; i < 1100 && !stage(); i++) Do("send SceneController incrementRescued");
            return Get<SceneController>("SceneController").rescued;
        }
        // Each stage is reached after 500, 800 and 950 calls, allowing 0.1 of float drift above
        // the threshold.
        Assert.InRange(RescueUntil(() => smoke[1].gameObject.activeInHierarchy), 50f, 50.1f);
        Assert.False(smoke[0].enableEmission || smoke[0].loop);
        Assert.InRange(RescueUntil(() => smoke[2].gameObject.activeInHierarchy), 80f, 80.1f);
        Assert.False(smoke[1].enableEmission);
        Assert.InRange(RescueUntil(() => !smoke[2].enableEmission), 95f, 95.1f);
    }

    [Fact]
    public void HelicopterTools()
    {
        Do("level 1", "set Heli destroy true", "wait 0.1");
        Assert.Equal(1.2, Get<Rigidbody>("Heli").velocity.z, 0.001);
        Do("set Heli destroy false", "set Heli isFireOn true", "wait 0.02");
        Assert.True(Get<ParticleEmitter>("Water1").emit && Get<ParticleEmitter>("Water2").emit);
        Do("set Heli isFireOn false", "wait 0.02");
        Assert.False(Get<ParticleEmitter>("Water1").emit || Get<ParticleEmitter>("Water2").emit);
        Do("send Heli hitAxe");
        Assert.Equal("canHit", Get<Animator>("Heli").trigger);
        // Four seconds pass before input counts. After one more second of flight the arrow's yaw
        // must point from the arrow toward Target.
        Do("wait 4", "axis Vertical 1", "axis Horizontal 1", "wait 1");
        var arrow = Program.Find("Arrow").transform;
        var toTarget = Program.Find("Target").transform.position - arrow.position;
        Assert.Equal(Math.Atan2(toTarget.x, toTarget.z) * 180 / Math.PI, arrow.eulerAngles.y, 0.01);
    }

    [Fact]
    public void SetPlayerPosMovesTheHelicopter()
    {
        Do("level 1", "send SceneController setPlayerPos_");
        Assert.Equal(Program.Find("PlayerPos_O").transform.position, Program.Find("Heli").transform.position);
        Assert.Equal(Program.Find("PlayerPos_O").transform.rotation, Program.Find("Heli").transform.rotation);
    }

    [Fact]
    public void FlightFollowsInputAfterFourSeconds()
    {
        Do("level 1", "axis Vertical 1", "axis Throttle 1", "tilt 0 0.05", "wait 3.9");
        var heli = Program.Find("Heli").transform;
        var flight = Get<move>("Heli");
        // For the first 3.9 s input is ignored, so the helicopter still sits at Level1's start
        // point (10, 5, 0).
        Assert.Equal(new Vector3(10, 5, 0), heli.position);
        Do("wait 1");
        Assert.True(flight.speed > 0 && flight.tur > 0);
        Assert.True(heli.position.x > 10 && heli.position.y > 5);
        Assert.Equal(0.5f + Math.Abs(flight.speed) * 0.01f, Get<AudioSource>("Heli").pitch);
        Do("axis Horizontal 1", "wait 0.5");
        // Half a second of Horizontal 1 turns it to yaw 60. On Android the tilt x of 0.5 then adds
        // 15 degrees more over the same time.
        Assert.Equal(60, heli.eulerAngles.y, 0.01);
        Do("platform Android", "tilt 0.5 0", "wait 0.5");
        Assert.Equal(75, heli.eulerAngles.y, 0.01);
    }

    [Fact]
    public void SpeedAndTurStayWithinTheirLimits()
    {
        Do("level 1", "wait 4.1", "axis Vertical 1", "axis Throttle 1", "wait 5");
        var flight = Get<move>("Heli");
        Assert.Equal((flight.maxspeed, flight.maxtur), (flight.speed, flight.tur));
        Do("axis Vertical -1", "axis Throttle -1", "wait 5");
        Assert.Equal((flight.minspeed, flight.mintur), (flight.speed, flight.tur));
    }

    [Fact]
    public void CrashPushesThenEnterResets()
    {
        Do("level 1", "wait 4.1", "axis Vertical 1", "wait 0.5", "axis Vertical 0");
        var flight = Get<move>("Heli");
        float speed = flight.speed;
        Do("send Heli OnCollisionEnter");
        // The crash force is the speed times 10000, truncated to an int. The next frame's push
        // adds crashforce x 0.02 / mass to velocity.x.
        Assert.Equal((int)(speed * 10000), flight.crashforce);
        Assert.Equal(0, flight.speed);
        Assert.True(Get<Rigidbody>("Heli").useGravity);
        Logged("sound: Audio paused", "sound: Audio_A paused", "sound: Audio_Crash plays", "sound: Audio_Warning plays");
        Do("wait 0.02");
        Assert.Equal(flight.crashforce * Time.deltaTime / flight.mass, Get<Rigidbody>("Heli").velocity.x, 0.01);
        Do("key enter");
        // Enter puts the helicopter back where Program builds it.
        Assert.Equal(new Vector3(0, 1.67f, 0), Program.Find("Heli").transform.position);
    }

    [Fact]
    public void F2RestartsAndTheNextLevelCountsTheFirstContactAgain()
    {
        Do("level 1", "wait 4.1", "send Heli OnCollisionEnter", "wait 0.02", "send Heli OnCollisionEnter");
        // The game-over count is static, so it reaches 2 here. After f2 returns to the menu, a new
        // level starts the count at 1 again.
        Assert.Equal(2, move.gameover);
        Do("key f2");
        Assert.Equal("scene: MainMenu", Engine.log.Last(l => l.StartsWith("scene:")));
        Do("level 1", "wait 4.1", "send Heli OnCollisionEnter");
        Assert.Equal(1, move.gameover);
    }

    [Fact]
    public void SoundPrefSilencesClicksAndCrashAndMusicPrefSilencesMusic()
    {
        Do("pref music 1", "pref sound 1", "send Menu Play", "wait 0.2", "level 1", "wait 4.1", "send Heli OnCollisionEnter");
        // With both prefs at 1, no line about sound is logged from the menu click through to the
        // crash.
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("sound:"));
    }
}
