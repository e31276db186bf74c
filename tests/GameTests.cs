/*
 * Drives the game end to end through a host and checks what it logs, which scene is active, where
 * objects are and what the data managers hold. Each test gets a new class instance, so the
 * constructor starts the host with console output redirected into a buffer and a prefs path that
 * has no file behind it. Run marks the buffer length, runs an action and then host commands in
 * order, and returns only the text logged during that call. Play sets CurrentLevel to the
 * zero-based index before loading "Level n", as the menu does. Private GameManagement state is
 * read by reflection through Field.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's host afresh, on Home, and drives the game through its commands.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Holds everything the host writes for this test, and Run takes slices of it by length.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// GetTempFileName creates the file, so the constructor deletes it: each test starts with no
    /// saved progress, and ProgressSurvivesARestart reuses the same path when it restarts.
    /// </summary>
    private readonly string prefs = Path.GetTempFileName();

    public GameTests()
    {
        File.Delete(prefs);
        // Output is redirected before Start so that start-up logging is captured too.
        Console.SetOut(output);
        Host.Start("--prefs", prefs);
    }

    /// <summary>
    /// Removes the prefs file if the host wrote one during the test.
    /// </summary>
    public void Dispose() => File.Delete(prefs);

    private static string Scene => SceneManager.GetActiveScene().name;

    private static GameObject Find(string name) => Host.Find(name);

    private static Vector3 At(string name) => Find(name).transform.position;

    private static string Animation(string name) => Find(name).GetComponentInChildren<Animator>().state;

    /// <summary>
    /// Reads a non-public instance field of the GameManagement singleton; a misspelt name makes
    /// GetField return null, so the call throws NullReferenceException.
    /// </summary>
    private static object Field(string name) => typeof(GameManagement).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameManagement.instance);

    // Runs the action, then the commands, and returns what was logged meanwhile.
    private string Run(Action action, params string[] commands)
    {
        // If 120 characters were logged before this call and 30 during it, Substring(120) returns
        // just those 30.
        int from = output.GetStringBuilder().Length;
        action();
        Array.ForEach(commands, Host.Do);
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// Same as Run with an action that does nothing.
    /// </summary>
    private string Run(params string[] commands) => Run(() => { }, commands);

    // Opens a level as the menu does, through CurrentLevel.
    private string Play(int level, params string[] commands) => Run(() => DataManagement.instance.CurrentLevel = level - 1, new[] { "load Level " + level }.Concat(commands).ToArray());

    [Fact]
    public void HomePlaysTheClickOpensTheMenuAndKeepsOneOfEachManager()
    {
        Assert.Contains("Sound plays ClickSFX", Run("click Play"));
        Assert.Equal("Menu", Scene);
        Run("click Back");
        Assert.Equal("Home", Scene);
        // After going Home, Menu and Home again, exactly one object of each manager name must
        // exist, so the managers are not duplicated when a scene is loaded again.
        Assert.All(new[] { "AudioManagement", "DataManagement", "SceneNavigation", "MyAdvertisement", "GoogleAnalyticsV3" }, m => Assert.Single(Engine.objects, g => g.name == m));
    }

    [Fact]
    public void MenuOpensOnlyUnlockedLevels()
    {
        // UnlockLevel counts from zero: a value of 2 shows buttons 1 to 3 with button 3 as
        // Current, while button 4 stays blank and clicking it leaves the Menu scene open.
        DataManagement.instance.UnlockLevel = 2;
        Run("click Play", "click 4");
        Assert.Equal(new[] { "1", "2", "3", "" }, new[] { "1", "2", "3", "4" }.Select(n => Find(n).GetComponentInChildren<Text>().text));
        Assert.Equal(("Current", "Unlocked"), (Find("3").GetComponent<Image>().sprite.name, Find("2").GetComponent<Image>().sprite.name));
        Assert.Equal((1, 0.8f), (Find("3").GetComponentInChildren<Text>().color.r, Find("3").GetComponentInChildren<Text>().color.g));
        Assert.Equal("Menu", Scene);
        Assert.Contains("ClickSFX", Run("click 3"));
        // Opening button 3 stores CurrentLevel 2, which is the same zero-based index that Play
        // sets.
        Assert.Equal(("Level 3", 2), (Scene, DataManagement.instance.CurrentLevel));
        // Escape on the Menu scene leads back to Home.
        Run("click Pause", "click Menu", "key Escape");
        Assert.Equal("Home", Scene);
    }

    [Fact]
    public void MenuMovesComingSoonPastTheLastLevel()
    {
        // With UnlockLevel 30 the ComingSoon marker sits under button 32, one place past level 31.
        DataManagement.instance.UnlockLevel = 30;
        Run("click Play");
        Assert.Equal("32", Find("ComingSoon").transform.parent.name);
        Assert.Equal(Color.white, Find("31").GetComponentInChildren<Text>().color);
    }

    [Fact]
    public void IntroPlaysEachClipThenOpensLevelOneOnce()
    {
        Run("click Play", "click 1");
        Assert.Equal("Level 0", Scene);
        // Each of the seven samples waits one second and then records both animator states;
        // FireBoy has no state yet at the first sample.
        string[] seen = Enumerable.Range(0, 7).Select(i => Run("wait 1") + Animation("FireBoy") + "/" + Animation("WaterGirl")).ToArray();
        Assert.Equal(new[] { "/Cry", "Cry/Cry", "Cry/Cry", "Jump/Jump", "Walk/Walk", "Idle/Idle", "Dance/Dance" }, seen);
        // 0.6 seconds after the last clip, Level 1 opens with CurrentLevel 0.
        Run("wait 0.6");
        Assert.Equal(("Level 1", 0), (Scene, DataManagement.instance.CurrentLevel));
    }

    [Fact]
    public void CutsceneSkipsASectionEachClickThenFadesOut()
    {
        // The first tap pauses time and moves the director to 1.4 s, and three more taps reach 3.4
        // s; the fifth tap ends the cutscene, removes it and restores timeScale 1.
        Run("load Cutscene", "send Cutscene StartPlayCutscene", "tap");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1.4, Find("Cutscene").GetComponent<PlayableDirector>().time, 3);
        Run("tap", "tap", "wait 0.5");
        Assert.Equal(3.4, Find("Cutscene").GetComponent<PlayableDirector>().time, 3);
        Assert.Equal(0, Time.timeScale);
        Run("tap", "wait 1");
        Assert.Equal((1f, null), (Time.timeScale, Find("Cutscene")));
        // A track with no clips adds no section.
        Run("load Cutscene");
        // An empty track is inserted at index 1, and the same five taps must still end the
        // cutscene.
        Find("Cutscene").GetComponent<TimelineCutScence>().timeAsset.tracks.Insert(1, new TrackAsset());
        Run("send Cutscene StartPlayCutscene", "tap", "tap", "tap", "tap", "wait 1");
        Assert.Equal((1f, null), (Time.timeScale, Find("Cutscene")));
    }

    [Fact]
    public void LevelStartsAtTheSpawnPointsWithItsLabel()
    {
        Play(2);
        // On level 2, FireBoy spawns at x 0 and WaterGirl at x -2.
        Assert.Equal((0f, -2f), (At("FireBoy").x, At("WaterGirl").x));
        Assert.Equal(("Level: 2", "Level Label Fade In"), (Find("LevelLabel").GetComponent<Text>().text, Animation("LevelLabel")));
        Run("wait 2.1");
        Assert.Equal("Level Label Fade Out", Animation("LevelLabel"));
        // The default screen gives orthographic size 7; a host restarted at 1024x768 gives 8.25.
        Assert.Equal(7f, Camera.main.orthographicSize);
        Assert.Equal("SoundOn", Find("Mute").GetComponent<Image>().sprite.name);
        Host.Start("--screen", "1024x768");
        Play(2);
        Assert.Equal(8.25f, Camera.main.orthographicSize);
    }

    [Fact]
    public void LevelOneShowsTheLabelOnlyOnceHelpIsClosed()
    {
        // On level 1 the label stays empty while Help is open and appears only after CloseHelp.
        Play(1, "wait 1");
        Assert.Equal("", Find("LevelLabel").GetComponent<Text>().text);
        Run("click CloseHelp");
        Assert.Null(Find("Help"));
        Assert.Equal("Level: 1", Find("LevelLabel").GetComponent<Text>().text);
    }

    [Fact]
    public void OnlyTheControlledHeroRunsAndJumpsFromTheFloorAndQSwaps()
    {
        // Half a second of moving left takes FireBoy from 0 to about -2.5, roughly five units per
        // second; WaterGirl stays at -2 because only the controlled hero moves.
        Play(2, "move -1", "wait 0.5");
        Assert.InRange(At("FireBoy").x, -2.6f, -2.3f);
        Assert.Equal((-1f, "Walk", -2f), (Find("FireBoySprite").transform.localScale.x, Animation("FireBoy"), At("WaterGirl").x));
        // The second Jump comes 0.1 s after the first, while FireBoy is in the air; the height
        // window 2.5 to 3.2 is checked after it.
        Run("move 0", "click Jump", "wait 0.1", "click Jump", "wait 0.5");
        Assert.Equal("Jump", Animation("FireBoy"));
        Assert.InRange(At("FireBoy").y, 2.5f, 3.2f);
        // Q hands control to WaterGirl, so FireBoy keeps his x while she moves right from -2 to
        // about 0.45.
        Run("wait 1", "key Q", "move 1", "wait 0.5");
        Assert.InRange(At("FireBoy").x, -2.6f, -2.3f);
        Assert.InRange(At("WaterGirl").x, 0.3f, 0.6f);
        // Swapping also changes the scene's look: FireBoy's background is removed, FireFloor moves
        // to the Inside layer at half alpha, and WaterGirl's sprite draws on the Outside layer.
        Assert.Equal((null, "Inside", 0.5f, "Outside"), (Find("FireBoyBackground"), Find("FireFloor").GetComponent<TilemapRenderer>().sortingLayerName,
            Find("FireFloor").GetComponent<Tilemap>().color.a, Find("WaterGirlSprite").GetComponent<SpriteRenderer>().sortingLayerName));
    }

    [Fact]
    public void EachHeroCollectsOnlyItsOwnHeartAndBothHeartsEndTheGhosts()
    {
        // Only FireBoy's heart particle exists at the start.
        Play(2, "wait 0.1");
        Assert.Equal((null, true), (Find("WaterGirlHeartParticle"), Find("FireBoyHeartParticle") != null));
        // Walking FireBoy over WaterGirl's heart leaves it in place; her own heart is collected
        // only after the swap.
        Run("move -1", "wait 1");
        Assert.NotNull(Find("WaterGirlHeart"));
        // FireBoy's own heart plays the pickup sound, sets heartCount to 1, spawns an effect and
        // shows his icon, but the Ghost survives until both hearts are taken.
        Assert.Contains("PickUpSFX", Run("move 1", "wait 1.5"));
        Assert.Equal((null, 1), (Find("FireBoyHeart"), Field("heartCount")));
        Assert.NotNull(Find("HeartEffect(Clone)"));
        Assert.NotNull(Find("FireBoyHeartIcon"));
        Assert.NotNull(Find("Ghost"));
        Run("key Q", "move -1", "wait 0.6");
        Assert.NotNull(Find("WaterGirlHeartIcon"));
        Assert.Null(Find("Ghost"));
    }

    [Fact]
    public void GhostsPatrolTurnAtEachEndAndDieOnABothObstacle()
    {
        Play(2, "wait 1");
        // The Ghost is at x 15 facing 360 degrees after one second and at x 17 facing 540 after
        // three, so each turn at an end adds 180 degrees of yaw.
        Assert.Equal((15f, 360f), ((float)Math.Round(At("Ghost").x), Find("GhostSprite").transform.localEulerAngles.y));
        Run("wait 2");
        Assert.Equal((17f, 540f), ((float)Math.Round(At("Ghost").x), Find("GhostSprite").transform.localEulerAngles.y));
        // Ghost2 is gone and has left a death effect behind.
        Assert.Null(Find("Ghost2"));
        Assert.NotNull(Find("GhostDeadEffect(Clone)"));
    }

    [Fact]
    public void AHeroLandingOnThePlatformRidesItUntilItLeaves()
    {
        // After landing on the platform, FireBoy is parented to it; walking off clears the parent
        // again.
        Play(2, "move 1", "wait 1.6", "click Jump", "wait 0.25", "move 0", "wait 1");
        Assert.Equal("Platform", Find("FireBoy").transform.parent?.name);
        Run("move 1", "wait 1");
        Assert.Null(Find("FireBoy").transform.parent);
    }

    [Fact]
    public void ACheckpointSavesBothHeroesAndMovesTheFlag()
    {
        Play(2, "move 1", "wait 1.2");
        GameObject flag = Find("FireBoyFlag(Clone)");
        // The flag is spawned at y 0 and at the x of FireBoy's save point.
        Assert.Equal((0f, ((Vector3)Field("fireBoySavePoint")).x), (flag.transform.position.y, flag.transform.position.x));
        // A checkpoint saves WaterGirl too: her save point is her spawn x of -2.
        Assert.Equal(-2f, ((Vector3)Field("waterGirlSavePoint")).x);
        // When WaterGirl reaches a checkpoint, FireBoy's flag is deactivated and her own flag is
        // spawned.
        Run("move 0", "key Q", "move 1", "wait 1.8");
        Assert.False(flag.activeSelf);
        Assert.NotNull(Find("WaterGirlFlag(Clone)"));
    }

    [Fact]
    public void BothHeroesAtTheExitWithBothHeartsWinAndOpenTheNextLevel()
    {
        string log = Play(2, "move 1", "wait 0.5", "move -1", "wait 2", "key Q", "wait 1.2");
        Assert.Contains("Sound plays VictorySFX", log);
        // On a win the heroes are placed at -9 and -7 and dance, and the Controller object is
        // removed.
        Assert.Equal((-9f, -7f, "Dance", "Dance", null), (At("FireBoy").x, At("WaterGirl").x, Animation("FireBoy"), Animation("WaterGirl"), Find("Controller")));
        // Three seconds later the win is logged to analytics, Level 3 opens and UnlockLevel
        // becomes 2.
        Assert.Contains("Firebase Victory: Level = 2", Run("wait 3"));
        Assert.Equal(("Level 3", 2), (Scene, DataManagement.instance.UnlockLevel));
    }

    [Fact]
    public void TheExitNeedsBothHeartsOnHeartLevels()
    {
        // The same moves win on level 1 but not on level 2, whose exit stays shut until both
        // hearts are held.
        Assert.DoesNotContain("VictorySFX", Play(2, "move -1", "wait 1.8", "key Q", "wait 1.2"));
        Assert.Contains("VictorySFX", Play(1, "move -1", "wait 1.8", "key Q", "wait 1.2"));
    }

    [Fact]
    public void WinsFromLevelTenShowAnInterstitialAtTheWinRateAndTheLastGoesToMenu()
    {
        Play(10);
        // From level 10 a win shows an interstitial at the default rate.
        Assert.Contains("Ad shown: interstitial", Run(GameManagement.instance.NextLevel, "wait 0.1"));
        DataManagement.instance.WinRate = -1;
        // A WinRate of -1 shows no ad and leaves the rate at 9; two wins from level 10 have
        // reached Level 12.
        Assert.DoesNotContain("Ad shown", Run(GameManagement.instance.NextLevel, "wait 0.1"));
        Assert.Equal((9, "Level 12"), (DataManagement.instance.WinRate, Scene));
        DataManagement.instance.WinRate = 100;
        // A WinRate of 100 shows the ad and leaves the rate at 15.
        Assert.Contains("Ad shown", Run(GameManagement.instance.NextLevel, "wait 0.1"));
        Assert.Equal(15, DataManagement.instance.WinRate);
        // Winning level 31 goes to the Menu rather than to a next level.
        Play(31);
        Run(GameManagement.instance.NextLevel, "wait 0.1");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void ReplaysFromLevelTenShowAnInterstitialAtTheLoseRate()
    {
        Play(10);
        DataManagement.instance.LoseRate = 100;
        // A LoseRate of 100 shows an interstitial during the replay and leaves the rate at 10; a
        // LoseRate of -1 shows none, leaves 9 and reloads level 10.
        Assert.Contains("Ad shown: interstitial", Run(() => GameManagement.instance.GameOver(Character.FireBoy), "wait 2.1"));
        Assert.Equal(10, DataManagement.instance.LoseRate);
        DataManagement.instance.LoseRate = -1;
        Assert.DoesNotContain("Ad shown", Run(() => GameManagement.instance.GameOver(Character.FireBoy), "wait 2.1"));
        Assert.Equal((9, "Level 10"), (DataManagement.instance.LoseRate, Scene));
    }

    [Fact]
    public void DeathOfflineReplaysTheLevelOrRevivesAtTheCheckpoint()
    {
        // With the network off, walking left kills FireBoy: defeat sound, FireBoy Dead, WaterGirl
        // Cry, Controller removed.
        string log = Play(2, "net off", "move -1", "wait 2.8", "move 0");
        Assert.Contains("Sound plays DefeatSFX", log);
        Assert.Equal(("Dead", "Cry", null, 5), (Animation("FireBoy"), Animation("WaterGirl"), Find("Controller"), DataManagement.instance.SkipCount));
        // Two seconds later the game-over event is logged and the level replays from spawn.
        Assert.Contains("Firebase GameOver: Level = 2", Run("wait 2"));
        Assert.Equal(0f, At("FireBoy").x);
        // After passing the checkpoint, the next offline death revives both heroes at FireBoy's
        // save point, Idle and with the Controller back.
        Run("move 1", "wait 1.2", "move -1", "wait 3.8", "move 0", "wait 1.1");
        Assert.Equal(("Idle", "Idle", ((Vector3)Field("fireBoySavePoint")).x), (Animation("FireBoy"), Animation("WaterGirl"), At("FireBoy").x));
        Assert.NotNull(Find("Controller"));
    }

    [Fact]
    public void OnlineDeathsOfferTheSkipOnTheHighestLevelAndTheReviveEveryThirdDeath()
    {
        // UnlockLevel 1 makes level 2 the highest unlocked level, so a death there offers Skip
        // with a countdown and no Revive.
        DataManagement.instance.SkipCount = 10;
        DataManagement.instance.UnlockLevel = 1;
        Play(2);
        Run(() => GameManagement.instance.GameOver(Character.FireBoy), "wait 1.1");
        Assert.Equal(("4", null), (Find("Skip").GetComponentInChildren<Text>().text, Find("Revive")));
        // When the Skip countdown expires, the reward event is logged and SkipCount goes from 10
        // to 5.
        Assert.Contains("Ads Reward: 2, Skip, 0", Run("wait 5"));
        Assert.Equal(5, DataManagement.instance.SkipCount);
        Play(2);
        GameManagement.instance.SavePoint(Character.FireBoy);
        Run(() => GameManagement.instance.GameOver(Character.FireBoy), "wait 1.1");
        // A death with ReviveCount at 0 only raises the count to 1, and FireBoy comes back Idle
        // without an offer.
        Assert.Equal((1, "Idle", null), (DataManagement.instance.ReviveCount, Animation("FireBoy"), Find("Revive")));
        DataManagement.instance.ReviveCount = 2;
        Run(() => GameManagement.instance.GameOver(Character.WaterGirl));
        // When ReviveCount is 2, the next death offers Revive, resets the count to 0 and starts a
        // countdown from 5.
        Assert.Equal((0, "5"), (DataManagement.instance.ReviveCount, Find("Revive").GetComponentInChildren<Text>().text));
        Assert.Contains("Ads Reward: 2, Revive, 0", Run("wait 6.1"));
        // If the Revive offer lapses, the reward event is logged and FireBoy's save point is reset
        // to zero.
        Assert.Equal(Vector3.zero, (Vector3)Field("fireBoySavePoint"));
    }

    [Fact]
    public void ARewardRevivesOrSkipsAndAFailedAdReloadsTheLevel()
    {
        Play(2);
        GameManagement.instance.SavePoint(Character.FireBoy);
        DataManagement.instance.ReviveCount = 2;
        // Clicking Revive brings FireBoy back Idle at his save point without reloading the scene.
        Run(() => GameManagement.instance.GameOver(Character.FireBoy), "click Revive", "wait 1.1");
        Assert.Equal(("Idle", 0f, "Level 2"), (Animation("FireBoy"), At("FireBoy").x, Scene));
        Assert.NotNull(Find("Controller"));
        DataManagement.instance.SkipCount = 10;
        DataManagement.instance.UnlockLevel = 1;
        // Clicking Skip loads Level 3 and sets SkipCount to 0.
        Run(() => GameManagement.instance.GameOver(Character.FireBoy), "click Skip");
        Assert.Equal(("Level 3", 0), (Scene, DataManagement.instance.SkipCount));
        GameManagement.instance.SavePoint(Character.FireBoy);
        DataManagement.instance.ReviveCount = 2;
        // A Revive clicked offline logs a failed load, clears the save point and reloads the
        // current level.
        Assert.Contains("Ad failed to load", Run(() => GameManagement.instance.GameOver(Character.FireBoy), "net off", "click Revive"));
        Assert.Equal((Vector3.zero, "Level 3"), ((Vector3)Field("fireBoySavePoint"), Scene));
    }

    [Fact]
    public void PauseFreezesTimeAgainRestartsMenuLeavesAndMuteLasts()
    {
        // Pause toggles timeScale between 0 and 1.
        Play(2, "click Pause");
        Assert.Equal(0, Time.timeScale);
        Run("click Pause", "click Mute");
        // Mute sets the listener volume to 0 and swaps the icon.
        Assert.Equal((1f, 0f, "SoundOff"), (Time.timeScale, AudioListener.volume, Find("Mute").GetComponent<Image>().sprite.name));
        Run("click Pause", "click Again");
        // Again restarts the level with SkipCount 5 and keeps the mute.
        Assert.Equal((1f, 5, "SoundOff"), (Time.timeScale, DataManagement.instance.SkipCount, Find("Mute").GetComponent<Image>().sprite.name));
        Run("click Pause", "click Menu");
        // Leaving to the Menu from pause restores timeScale 1.
        Assert.Equal(("Menu", 1f), (Scene, Time.timeScale));
    }

    [Fact]
    public void EscapeSendsTheExitOnceOffersFeedbackOnlineThenOpensTheMenu()
    {
        // Escape online logs the exit event, unpauses and starts a Feedback countdown from 5.
        Assert.Contains("Firebase End_game: Status_stages = Exit", Play(2, "click Pause", "key Escape"));
        Assert.Equal((1f, "5"), (Time.timeScale, Find("Feedback").GetComponentInChildren<Text>().text));
        // Clicking Feedback opens a URL; one second after the countdown reaches 0, the Menu opens.
        Assert.Contains("Open URL", Run("click Feedback", "wait 5"));
        Assert.Equal("0", Find("Feedback").GetComponentInChildren<Text>().text);
        Run("wait 1");
        Assert.Equal("Menu", Scene);
        // A second Escape on the same host goes straight to the Menu, so the exit and feedback
        // happen once.
        Play(2, "key Escape");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void EscapeOfflineOpensTheMenuAtOnce()
    {
        Play(2, "net off", "key Escape");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        // A fresh prefs path starts at unlocked 0 and skip count 0.
        Assert.Contains("saved: unlocked 0, skip count 0", Run("state"));
        Play(2);
        // Winning level 2 unlocks index 2, and after the restart both values come back from the
        // same prefs file.
        GameManagement.instance.NextLevel();
        DataManagement.instance.SkipCount = 7;
        Host.Start("--prefs", prefs);
        Assert.Equal((2, 7), (DataManagement.instance.UnlockLevel, DataManagement.instance.SkipCount));
    }

    [Fact]
    public void TheCameraShakesOnceAndReturnsToItsPlace()
    {
        Play(2);
        Vector3 rest = At("Camera");
        Run("send Camera CameraShake");
        // A shake moves the camera in x and y but keeps z.
        Assert.NotEqual(rest, At("Camera"));
        Assert.Equal(rest.z, At("Camera").z);
        // Another shake started 0.2 s into the first must still leave the camera at rest where it
        // began.
        Run("wait 0.2", "send Camera CameraShake", "wait 0.4");
        Assert.Equal(rest, At("Camera"));
    }

    [Fact]
    public void AnimatorsStartWithinTwoSecondsAtARandomSpeed()
    {
        Play(2);
        // Animators start disabled and are turned on within 2.1 seconds at a speed between 0.5 and
        // 1.5.
        Assert.False(Find("Torch").GetComponent<Animator>().enabled);
        Run("wait 2.1");
        Assert.True(Find("Torch").GetComponent<Animator>().enabled);
        Assert.InRange(Find("Torch").GetComponent<Animator>().speed, 0.5f, 1.5f);
    }

    [Fact]
    public void PhysicsTestSlidesAlongTheWallToItsTarget()
    {
        Run("load Physics", "wait 3");
        // After three seconds the test body has slid along the wall to x 2.9 to 4 and stays above
        // y 0.5, then passes x 5.5 by nine seconds.
        Assert.InRange(At("PhysicsTest").x, 2.9f, 4f);
        Assert.True(At("PhysicsTest").y > 0.5f);
        Run("wait 6");
        Assert.True(At("PhysicsTest").x > 5.5f);
    }

    [Fact]
    public void PlatformerBodyHeadsForItsTargetAtMaxSpeed()
    {
        Run("load Physics", "wait 0.5");
        // Half a second in, the player is at x 3.3 to 3.5 while its y stays exactly 10.
        Assert.InRange(At("Player").x, 3.3f, 3.5f);
        Assert.Equal(10f, At("Player").y);
    }
}
