/*
 * Drives scene flow: menu buttons load scenes, and on race levels Update watches the shared game
 * state to show the Win or Lose panel. Once a panel is up, a short coroutine is restarted about
 * every tenth of a second until OnClickWinDeath sets isPressed, then it loads the next level,
 * reloads the same one or returns to the menu. States is loaded when this component is enabled and
 * saved when it is disabled, which carries the best score across runs.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour
{

    public UISprite[] sprites;
    public TweenAlpha alpha;

    public UILabel mobScore;
    public UILabel ggScore;

    public UILabel timeLeftLabel;
    int min;
    int sec;
    public float timeLeft;

    public GameObject Win;
    public GameObject Lose;

    private bool coroutineIsRunning;
    public UILabel bestScore;
    public UILabel neededScore;

    public bool isPressed;

    void OnEnable()
    {
        States.Load();
    }
    void OnDisable()
    {
        States.Save();
    }

    public void OnClickPlay()
    {
        Application.LoadLevel(1);
        States.GameState = States.GameStates.Game;
    }

    IEnumerator ChooseGameState(States.GameStates state)
    {
        // The flag stops Update from starting a second copy while this one waits.
        coroutineIsRunning = true;
        yield return new WaitForSeconds(0.1f);
        // Without a press the coroutine ends here, and Update starts it again on a later frame
        // while the state is still Win or Lose.
        if (isPressed)
        {
            if (state == States.GameStates.Menu)
            {
                Application.LoadLevel(0);
                
            }
            if (States.GameState == States.GameStates.Win)
            {
                Debug.Log("called me winner, my digless pal");
                States.GameState = States.GameStates.Game;
                // Scene 2 is the one OnClickHelp loads, so winning level 1 skips to scene 3; other
                // levels below 6 move up by one, and 6 or higher returns to the menu.
                if (Application.loadedLevel < 6)
                {
                    if (Application.loadedLevel == 1)
                    {
                        OSHookBridge.TryToShowBanner();
                    
                        Application.LoadLevel(Application.loadedLevel + 2);
                    }
                    else
                    {
                        OSHookBridge.TryToShowBanner();
                        Application.LoadLevel( Application.loadedLevel + 1);
                    }
                }
                else
                {
                    
                    OSHookBridge.TryToShowBanner();
                    Application.LoadLevel(0);
                }

                States.GameState = state;
            }
            if (States.GameState == States.GameStates.Lose)
            {
                OSHookBridge.TryToShowBanner();
                // A loss reloads the current level.
                Application.LoadLevel(Application.loadedLevel);
            }
        }
        coroutineIsRunning = false;
    }

    public void OnClickHelp()
    {
        Application.LoadLevel(2);
    }

    public void OnClickPrev()
    {
        Application.LoadLevel(0);
        States.GlobalScore = 0;
    }

    void Start()
    {
        States.GlobalScore = 0;
        // In the menu scene the level unlock list is rebuilt from PlayerPrefs before anything
        // reads it.
        if (Application.loadedLevel == 0)
        {
            States.RunLevelState();
            States.GameState = States.GameStates.Menu;
        }
        else
        {
            States.GameState = States.GameStates.Game;
        }

    }

    public void OnClickWinDeath()
    {
        isPressed = true; 
        States.GlobalScore = 0;
    }

    public void OnReapeatClick()
    {
        StopAllCoroutines();
        Application.LoadLevel(Application.loadedLevel);
        States.GlobalScore = 0;
       
        States.GameState = States.GameStates.Game;
    }
    void Update()
    {

        // Escape on any non-menu scene returns to the menu, except while a banner is open.
        if (Application.loadedLevel >= 1 && Input.GetKeyUp(KeyCode.Escape) && !FSBannerP.isBanner)
        {
            OSHookBridge.TryToShowBanner();
            Application.LoadLevel(0);
        }

        // Scene 2 is left out of the panel handling.
        if (Application.loadedLevel >= 1 && Application.loadedLevel != 2)
        {

            if (States.GameState == States.GameStates.Win)
            {

                Win.SetActive(true);
             
                if (!coroutineIsRunning)
                {
                    StartCoroutine(ChooseGameState(States.GameStates.Game));
                }
            }
            else if (States.GameState == States.GameStates.Lose)
            {
                Lose.SetActive(true);
                if (!coroutineIsRunning)
                {
                    StartCoroutine(ChooseGameState(States.GameStates.Lose));
                }
            }
            else if (States.GameState == States.GameStates.Game) { Win.SetActive(false);  }
            else
            {
                Win.SetActive(false);
                Lose.SetActive(false);
            }
        }
    }
}
