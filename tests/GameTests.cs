/*
 * Plays the game through Program.Start and Program.Run as standard-input commands would, then
 * checks the returned status text, the static fields of States, PlayerPrefs and the scene objects.
 * Most tests begin with Race: it restarts the host, clears the banner flag, loads the wanted level
 * and runs frames until that scene's Start calls have run. Run then feeds command lines and keeps
 * only the last status. The scene list, prefabs, States fields and PlayerPrefs are static and
 * carry over between tests. That is why the assembly attribute turns off parallel runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of the game, played through the example host's scenes and commands.
public class GameTests
{
    /// <summary>
    /// One lap: a finish counts only after halfway has been entered.
    /// </summary>
    static readonly string[] Lap = { "enter Player halfWay", "enter Player finish" };
    static readonly string[] ThreeLaps = Lap.Concat(Lap).Concat(Lap).ToArray();

    /// <summary>
    /// The first wait 0 runs no frame, so with no lines this only reads the status. Otherwise only
    /// the last line's status is returned.
    /// </summary>
    static string Run(params string[] lines)
    {
        string output = Program.Run("wait 0");
        foreach (string line in lines)
        {
            output = Program.Run(line);
        }
        return output;
    }

    // A new start of the host, then scene LEVEL loaded and started.
    static string Race(int level, params string[] lines)
    {
        Program.Start();
        // The banner flag is static and may be left set by an earlier test.
        FSBannerP.isBanner = false;
        Application.LoadLevel(level);
        // This frame applies the load and Frames runs one more, so the new scene has started.
        Run("wait 0.02");
        return Run(lines);
    }

    static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void MenuPlaysHelpsAndRebuildsTheUnlockList()
    {
        States.RunLevelState();
        // Level 0 is locked first; starting the menu must unlock it again.
        States.setLevelState(0, false);
        Race(0);
        Assert.True(States.isLevelUnlocked(0));
        Assert.Equal(States.GameStates.Menu, States.GameState);
        Assert.StartsWith("level 1 state Game", Run("click Menu OnClickPlay"));
        Assert.StartsWith("level 2 state Game", Race(0, "click Menu OnClickHelp"));
    }

    [Fact]
    public void BackEscapeAndRepeatLeaveOrRestart()
    {
        Race(1, Lap);
        // Leaving for the menu after a lap sets the score back to 0.
        Assert.StartsWith("level 0 state Menu", Run("click Menu OnClickPrev"));
        Assert.Equal(0, States.GlobalScore);
        // Play then Escape leaves the menu with timeScale 0; the same pair again ends in level 1.
        Assert.StartsWith("level 0 state Menu timeScale 0", Run("click Menu OnClickPlay", "key Escape"));
        Assert.StartsWith("level 1", Run("click Menu OnClickPlay", "key Escape"));
        Run("click FSBannerP CloseBannerAppsgeyser");
        Run(Lap);
        // The status prints "Lap: " before the label's text, so "Lap: Lap: 1" means the label
        // reads "Lap: 1". Repeating resets the lap.
        Assert.Contains("Lap: Lap: 1", Run("click Menu OnReapeatClick"));
        Assert.Equal(States.GameStates.Game, States.GameState);
    }

    [Fact]
    public void ResultPressMovesOnOrReplays()
    {
        Assert.Contains("Win panel", Race(1, ThreeLaps));
        // Winning level 1 moves on to level 3, past the help scene at 2; winning level 6 returns
        // to the menu.
        Assert.StartsWith("level 3 state Game timeScale 0", Run("click Menu OnClickWinDeath", "wait 0.2"));
        Race(6, ThreeLaps);
        Assert.StartsWith("level 0", Run("click Menu OnClickWinDeath", "wait 0.2"));
        // Enemy1 gets a one-second lead at speed 10, so after three laps the player has lost.
        // Pressing after one more lap reloads level 4 with timeScale 0.
        Assert.Contains("Lose panel", Race(4, new[] { "speed Enemy1 10", "wait 1" }.Concat(ThreeLaps).ToArray()));
        Run("enter Player halfWay", "enter Player finish", "click Menu OnClickWinDeath", "wait 0.2");
        Assert.StartsWith("level 4 state Game timeScale 0", Run("wait 0.02"));
        Assert.DoesNotContain("panel", Race(2, ThreeLaps));
    }

    [Fact]
    public void LapsCountAfterHalfwayAndLapFourEndsTheRace()
    {
        // A finish without halfway leaves lap 1; one full lap then gives lap 2 and a score of 2.
        Assert.Contains("Lap: Lap: 1", Race(1, "enter Player finish"));
        Assert.Contains("Lap: Lap: 2", Run(Lap));
        Assert.Equal(2, States.GlobalScore);
        // With Enemy2 ahead, the lap after lap three ends the race as a loss.
        Run("speed Enemy2 10", "wait 1");
        Assert.Contains("Lose panel", Run(Lap.Concat(Lap).ToArray()));
    }

    [Fact]
    public void PositionIsRankedAfterOneSecondThenEveryHalf()
    {
        // Enemies at speed 10 pass the idle player, yet at 0.9 seconds the position still reads 1;
        // by 1.1 seconds it reads 3. At speed 50 for 0.6 seconds the player's progress, about 31,
        // beats the enemies' 18 or so.
        Assert.Contains("Position: 1", Race(1, "speed Enemy1 10", "speed Enemy2 10", "wait 0.9"));
        Assert.Contains("Position: 3", Run("wait 0.2"));
        Assert.Contains("Position: 1", Run("speed Player 50", "wait 0.6"));
    }

    [Fact]
    public void PlayerWeaponsUseLimitedAmmo()
    {
        // One mine and one missile leave 3 of each, so level 1 starts with four.
        Assert.Contains("Mines: 3", Race(1, "click Player LayMine"));
        Assert.Contains("Missiles: 3", Run("click Player BlustoffRocket"));
        Run("speed Player 40", "click Player BlustoffRocket");
        float[] speeds = GameObject.FindGameObjectsWithTag("missile").Select(m => m.rigidbody.velocity.magnitude).ToArray();
        // A missile fired standing still moves at 24; one fired at speed 40 moves at 48.
        Assert.Equal(new[] { 24f, 48f }, speeds.Select(s => (float)System.Math.Round(s, 3)));
        // The fifth shot finds no missile left, so only four clones exist.
        Assert.Contains("Missiles: 0", Run("click Player BlustoffRocket", "click Player BlustoffRocket", "click Player BlustoffRocket"));
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("missile").Length);
        // On level 3 one mine leaves 2, so that level starts with three.
        Assert.Contains("Mines: 2", Race(3, "click Player LayMine"));
    }

    [Fact]
    public void EnemiesRepeatOneWeaponAndOnlyMinesOnLevelOne()
    {
        // On level 1, in 20 seconds, enemies lay at least three mines and fire no missile.
        Race(1, "wait 20");
        Assert.Empty(GameObject.FindGameObjectsWithTag("missile"));
        Assert.True(GameObject.FindGameObjectsWithTag("mine").Length >= 3);
        Race(3, "wait 20");
        Assert.True(GameObject.FindGameObjectsWithTag("mine").Length + GameObject.FindGameObjectsWithTag("missile").Length >= 3);
    }

    [Fact]
    public void HitsExplodeAndSlowTheCarForFiveSeconds()
    {
        // After the hit, speed 20 is cut to 5 in the next frame, torque drops to 10, the missile
        // is gone and an explosion clone appears. Five seconds later, 60 and 35 return.
        Race(1, "click Player BlustoffRocket", "enter Enemy1 missile(Clone)", "speed Enemy1 20");
        CarController enemy = Get<CarController>("Enemy1");
        Assert.Equal(5, enemy.CurrentSpeed, 3);
        Assert.Equal(10, enemy.MaxTorque);
        Assert.Null(GameObject.Find("missile(Clone)"));
        Assert.NotNull(GameObject.Find("exp(Clone)"));
        Run("wait 5");
        Assert.Equal(60, enemy.MaxSpeed);
        Assert.Equal(35, enemy.MaxTorque);
        Run("click Player LayMine", "enter Player mine(Clone)");
        // Driving onto a mine slows the player the same way.
        Assert.Equal(5, Get<CarController>("Player").MaxSpeed);
    }

    [Fact]
    public void FlippedCarIsRolledBack()
    {
        // A roll of 180 is undone within a frame, while 80 is left as it is.
        Race(1, "roll Player 180");
        Assert.Equal(0, GameObject.Find("Player").transform.eulerAngles.z);
        Run("roll Player 80");
        Assert.Equal(80, GameObject.Find("Player").transform.eulerAngles.z);
    }

    [Fact]
    public void TutorialShowsEachControlThenGivesControlBack()
    {
        // The tutorial flag is static, so it is switched on before the help scene loads.
        InGameHelp.states = InGameHelp.State.on;
        Assert.Contains("Caption: To move left or right tilt your device", Race(2));
        Assert.Null(GameObject.Find("Enemy1"));
        Assert.NotNull(GameObject.Find("Tilt"));
        Assert.False(Get<UIButton>("Gas").isEnabled);
        // By 6.2 seconds the gas step shows the button pressed and helping.
        Run("wait 6.2");
        Assert.Equal(Get<UIButton>("Gas").pressed, Get<UISprite>("Gas").color);
        Assert.True(Get<AxisTouchButton>("Gas").IsHelping);
        // An open banner holds the tutorial: 30 seconds later it is still at the gas step.
        string paused = Run("click FSBannerP OpenBannerAppsgeyser", "wait 30");
        Assert.Contains("Caption: To move forward tap to gas button", paused);
        // After closing, 19.5 seconds finish it: two mines and two missiles, enemies back, the
        // rocket button on and the flag off.
        string done = Run("click FSBannerP CloseBannerAppsgeyser", "wait 19.5");
        Assert.Contains("Mines: 2", done);
        Assert.Contains("Missiles: 2", done);
        Assert.NotNull(GameObject.Find("Enemy1"));
        Assert.True(Get<UIButton>("Rocket").isEnabled);
        Assert.Equal(InGameHelp.State.off, InGameHelp.states);
    }

    [Fact]
    public void BannerPausesUntilClosedAndSurvivesLoads()
    {
        Race(0);
        FSBannerP first = FSBannerP.Instance;
        // Play then Escape opens the banner and leaves timeScale 0; closing it, or a failed
        // banner, sets timeScale back to 1.
        Assert.StartsWith("level 0 state Menu timeScale 0", Run("click Menu OnClickPlay", "key Escape"));
        Assert.True(FSBannerP.isBanner);
        Assert.Contains("timeScale 1", Run("click FSBannerP CloseBannerAppsgeyser"));
        Assert.Contains("timeScale 1", Run("click FSBannerP OpenBannerAppsgeyser", "click FSBannerP FailBannerAppsgeyser"));
        // The banner object built in the first menu is the one found after the later loads.
        Assert.Same(first, FSBannerP.Instance);
        Assert.Same(first, Get<FSBannerP>("FSBannerP"));
    }

    [Fact]
    public void BestScoreIsRaisedSavedAndLoaded()
    {
        Race(1, Lap);
        // A saved best of 1 is loaded and the score starts over at 0; leaving after the next lap
        // stores 3.
        PlayerPrefs.SetFloat("bestScore", 1);
        States.Load();
        States.GlobalScore = 0;
        Assert.Equal(1, States.BestScore);
        Run(Lap);
        Run("click Menu OnClickPrev");
        Assert.Equal(3, PlayerPrefs.GetFloat("bestScore"));
    }

    [Fact]
    public void LevelUnlocksReadTheFirstKeyForEveryLevel()
    {
        // Only levelState 3 and ScoreState 2 exist, and without the level 0 keys neither is read.
        // Once those keys exist, level 3 and score 9 are read.
        PlayerPrefs.SetInt("levelState 3", 1);
        PlayerPrefs.SetInt("ScoreState 2", 9);
        States.RunLevelState();
        Assert.Equal(0, States.getCurrentLevel());
        Assert.Equal(0, States.levelsScore[2]);
        PlayerPrefs.SetInt("levelState 0", 0);
        PlayerPrefs.SetInt("ScoreState 0", 0);
        States.RunLevelState();
        Assert.True(States.isLevelUnlocked(0));
        Assert.Equal(3, States.getCurrentLevel());
        Assert.Equal(9, States.levelsScore[2]);
        Assert.Equal(5, States.getLevelCount());
        States.levelsScore[1] = 7;
        // SaveLevelsScore writes each score back under ScoreState and its index.
        States.SaveLevelsScore();
        Assert.Equal(7, PlayerPrefs.GetInt("ScoreState 1"));
    }

    [Fact]
    public void CellScoresDecideTheRace()
    {
        Race(3);
        for (int i = 0; i < 10; i++)
        {
            // Ten ground cells, and none other, need a score of 7; fifteen need 10.
            new GameObject("cell").tag = "ground";
        }
        States.CaclulateCell();
        Assert.Equal(7, States.neededScore());
        States.Score("Player");
        States.Score("Player");
        States.Score("Player");
        // Three player points against seven enemy points lose with a global score of -4, and
        // MobScore is reset to 0. Seven player points then win, and GGScore is reset to 0.
        for (int i = 0; i < 7; i++)
        {
            States.Score("Enemy");
        }
        Assert.Equal(States.GameStates.Lose, States.GameState);
        Assert.Equal(-4, States.GlobalScore);
        Assert.Equal(0, States.MobScore);
        for (int i = 0; i < 7; i++)
        {
            States.Score("Player");
        }
        Assert.Equal(States.GameStates.Win, States.GameState);
        Assert.Equal(0, States.GGScore);
        States.GlobalScore = 4;
        // With a global score of 4, NeedCollect gives 6.
        Assert.Equal(6, States.NeedCollect());
        for (int i = 0; i < 5; i++)
        {
            new GameObject("cell").tag = "ground";
        }
        States.CaclulateCell();
        Assert.Equal(10, States.neededScore());
    }

    [Fact]
    public void HealthReadsClampAndZeroLoadsTheMenu()
    {
        Race(1);
        // Health is clamped to 0 to 100, and at 0 the next frame loads the menu.
        States.Health = 150;
        Assert.Equal(100, States.Health);
        States.Health = -5;
        Assert.Equal(0, States.Health);
        Assert.StartsWith("level 0", Run("wait 0.02"));
    }
}
