/*
 * Holds game-wide static state: the current game state, the score and best score, per-level unlock
 * flags and scores, and a colored-cell contest between the player and enemies. Score and TimeLeft
 * decide Win or Lose, which Menu and LapCounter also set, while Load, Save, RunLevelState and
 * SaveLevelsScore move values to and from PlayerPrefs. RunLevelState must run before any
 * level-state accessor, since the list starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public static class States
{
    public enum GameStates
    {
        Menu,
        Game,
        Win,
        Lose
    }

    public static GameStates GameState = GameStates.Menu;
    /// <summary>
    /// Indexed by scene number minus 1 in NeedCollect.
    /// </summary>
    public static readonly int[] levelScore = new int[]{5, 0, 10, 15, 20, 25};
    public static readonly int levelCount = 5;
    private static int score;
    private static float bestScore = 0;
    private static int health;
    private static List<bool> levelState = new List<bool>();

    public static List<int> levelsScore;

    public static void SaveLevelsScore()
    {
        for (int i = 0; i < levelCount; i++)
        {
            PlayerPrefs.SetInt("ScoreState " + i, levelsScore[i]);
        }
    }

    private static int countOfColoredCell;
    private static int mobsScore;
    private static int ggScore;

    /// <summary>
    /// For example, on scene 3 with GlobalScore 4 this returns 10 - 4 = 6.
    /// </summary>
    public static int NeedCollect()
    {
        return levelScore[Application.loadedLevel - 1] - GlobalScore;
    }

    public static int MobScore
    {
        get { return mobsScore; }
    }

    public static int GGScore
    {
        get { return ggScore; }
    }

    public static void CaclulateCell()
    {
        GameObject[] grounds = GameObject.FindGameObjectsWithTag("ground");
        countOfColoredCell = grounds.Length;
    }

    /// <summary>
    /// Seventy percent of the ground count, rounded; for 20 ground objects the target is 14, and it
    /// is 0 until CaclulateCell has run.
    /// </summary>
    public static float neededScore()
    {
      return   Mathf.Round(countOfColoredCell * 0.7f);
    }

    public static void Score(string tag)
    {
        
        if (tag == "Player")
        {
            ggScore++;
        }
        if (tag == "Enemy")
        {
            mobsScore++;
        }

        // Reaching the target hands off to TimeLeft, which settles the outcome by comparing the
        // two counts and then resets them.
        if (ggScore >= neededScore())
        {
            Debug.Log("called needed score");
            GameState = GameStates.Win;
            TimeLeft();
        }
        if (mobsScore >= neededScore())
        {
            GameState = GameStates.Lose;
            TimeLeft();
        }
    }

    public static void TimeLeft()
    {

        // A tie counts as a loss; GlobalScore becomes the difference, for example 14 minus 9 gives
        // 5.
        if (ggScore > mobsScore)
        {
            GameState = GameStates.Win;
        }
        else
        {
            GameState = GameStates.Lose;
        }
        GlobalScore = ggScore - mobsScore;
        mobsScore = 0;
        ggScore = 0;
    }

    public static void RunLevelState()
    {
        levelsScore = new List<int>();
       if(levelState.Count != 0){levelState.Clear();}
        for (int i = 0; i < levelCount; i++)
        {
            // The presence of the key for index 0 decides whether all five entries are read from
            // PlayerPrefs or set to 0.
            if (PlayerPrefs.HasKey("ScoreState 0"))
            {
                levelsScore.Add(PlayerPrefs.GetInt("ScoreState " + i));
            }
            else { levelsScore.Add(0); }

            if (PlayerPrefs.HasKey("levelState 0"))
            {
                if (PlayerPrefs.GetInt("levelState " + i) == 1)
                {

                    levelState.Add(true);
                }
                else { levelState.Add(false); }
            }
            else { levelState.Add(false); }
        }
        
        // The first level is unlocked regardless of what was stored.
        levelState[0] = true;
    }

    public static bool isLevelUnlocked(int level)
    {
        
        return levelState[level];
    }

    public static bool getLevelState(int index)
    {
        return levelState[index];
    }

    public static void setLevelState(int index, bool state)
    {
        levelState[index] = state;
    }

    public static int getLevelCount()
    {
        return levelState.Count;
    }

    public static  int getCurrentLevel()
    {
        // Returns the highest unlocked index, or 0 if none is unlocked.
        int currentLevel = 0;
        for (int i = 0; i < levelState.Count; i++)
        {
            if (levelState[i])
            {
                currentLevel = i;
            }
        }

        return currentLevel;
        
    }

    public static int Health
    {
        get
        {
            // The raw value is stored but reads are clamped to 0 through 100; setting 0 or below
            // loads scene 0 at once.
            return Mathf.Clamp(health, 0, 100);
        }
        set
        {
            health = value;
            if (health <= 0)
            {
               Application.LoadLevel(0);
            }

        }
    }
    public static int GlobalScore
    {
        get { return score; }
        set {
            score = value;
            // Raising the score above the best also raises the best, which Save then writes out.
            if (score > bestScore)
            {
                bestScore = score;
             }
        }
    }

    public static float BestScore
    {
        get { return bestScore; }
    }


    public static void Load()
    {
        if (PlayerPrefs.HasKey("bestScore"))
        {
            bestScore = PlayerPrefs.GetFloat("bestScore");
        }
        else
        {
            // With no saved best, the current score becomes the starting best.
            bestScore = GlobalScore;
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetFloat("bestScore",bestScore);
    }
}
