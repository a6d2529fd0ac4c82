/*
 * Runs a two-screen menu: a title screen with a pulsing start button, and a start screen where the
 * player and enemy colours are chosen before the game loads. Awake restores the saved colours and
 * enters the title. ChangeStateTo runs the exit step of the current screen, then the enter step of
 * the new one. Each enter step starts CheckingAnimTitle, which waits for that screen's intro
 * animation and then starts its follow-up fade. Two stored coroutine handles act as flags that
 * block overlapping transitions: the fade back to the title, and the wait before the loading
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour
{
    public enum eState
    {
        TITLE,
        START
    }

    /// <summary>
    /// Written to the log once in Awake, joined to the next string.
    /// </summary>
    private static readonly string STR_NUMBER = "PR 1.0.5";
    private static readonly string STR_VERSION = "Adding improvements and updates";




    [Space(10)]
    [SerializeField] private GameObject m_panelTitle = null;
    [SerializeField] private Animator m_animTitle = null;
    [SerializeField] private Button m_buttonStart = null;

    [Space(10)]
    [SerializeField] private GameObject m_panelStart = null;
    [SerializeField] private Animator m_animTitleStart = null;
    [SerializeField] private Image m_panelConfigStart = null;
    [SerializeField] private Image m_panelConfigFinal = null;
    /// <summary>
    /// These receive the saved colours in EnterStart, so the pickers open on the last choice.
    /// </summary>
    [SerializeField] private ColorSetting m_playerSetting = null;
    [SerializeField] private ColorSetting m_enemySetting = null;
    [SerializeField] private Animator m_animButtonStartGame = null;
    /// <summary>
    /// Shown only on the start screen and hidden on the title screen.
    /// </summary>
    [SerializeField] private TurretColor[] m_turretColor = null;

    [Space(10)]
    [SerializeField] private GameObject m_panelExit = null;

    [Space(10)]
    [SerializeField] private GameObject m_panelConfig = null;
    




    public MenuManager.eState CurrentState
    {
        get
        {
            return m_state;
        }
    }





    private AudioMenu m_audioMenu = null;
    
    /// <summary>
    /// Stored as ints in PlayerPrefs; the two must differ for a game to start.
    /// </summary>
    private PlayerController.eColor m_playerColor;
    private EnemyController.eColor m_enemyColor;

    private Text m_textButtonStart = null;

    private MenuManager.eState m_state;

    /// <summary>
    /// Non-null only while the fade back to the title runs; Update and OnButtonStartGame test it so
    /// no second fade starts and no game starts mid-transition.
    /// </summary>
    private Coroutine m_coroutineChangingStateToTitle = null;
    /// <summary>
    /// Set when a game starts and never cleared, since that coroutine ends by replacing the scene.
    /// </summary>
    private Coroutine m_coroutineStartingGame = null;




    /// <summary>
    /// Casts the picker's colour to the controller enums by numeric value, so the enums must share
    /// their numbering; any other type changes nothing.
    /// </summary>
    public void UpdateSoldierSettings(ColorSetting.eType soldierType, ColorSetting.eColor color)
    {
        switch(soldierType)
        {
            case ColorSetting.eType.PLAYER:
                m_playerColor = (PlayerController.eColor)color;
                break;
            case ColorSetting.eType.ENEMY:
                m_enemyColor = (EnemyController.eColor)color;
                break;

            default:
                break;
        }
    }
    
    /// <summary>
    /// Answer from the exit panel: true quits the application, false only hides the panel.
    /// </summary>
    public void OnPanelQuit(bool quit)
    {
        if (quit)
        {
            Application.Quit();
        }
        else
        {
            ShowExit(false);
        }
    }

    public void OnButtonStart()
    {
        ChangeStateTo(MenuManager.eState.START);
    }

    /// <summary>
    /// Ignored while the fade back to the title is running, so a game cannot start from a menu that
    /// is being torn down, and once a game is starting.
    /// </summary>
    public void OnButtonStartGame()
    {
        if (m_coroutineChangingStateToTitle != null || m_coroutineStartingGame != null)
        {
            return;
        }

        // Comparing the underlying ints lets two different enum types be compared. Player 2
        // against enemy 2 is a clash, so it plays the error sound and animation instead.
        if ((int)m_playerColor != (int)m_enemyColor)
        {
            m_audioMenu.OnButtonPressed();
            
            StartGame();
        }
        else
        {
            m_audioMenu.OnButtonError();

            StartAnimErrorColor();
        }
    }

    public void ShowExit(bool enabled)
    {
        m_panelExit.SetActive(enabled);
    }

    public void ShowConfig()
    {
        // Toggles the panel, so the same call both opens and closes it.
        m_panelConfig.SetActive(!m_panelConfig.activeSelf);
    }
    




    private void Awake()
    {
        // Turns off stack traces in log output.
        Application.stackTraceLogType = StackTraceLogType.None;



        // Logs e.g. "PR - MenuManager :: PR 1.0.5 :: Adding improvements and updates".
        Log(STR_NUMBER + " :: " + STR_VERSION);


        
        // StartingGame overwrites this with "main" just before loading.
        PlayerPrefs.SetString("NextScene", "menu");



        // Defaults blue for the player and red for the enemy are used only when no colour has been
        // saved yet; they differ so a first run can start without an error.
        m_playerColor = (PlayerController.eColor)PlayerPrefs.GetInt("PlayerColor", (int)PlayerController.eColor.BLUE);

        m_enemyColor = (EnemyController.eColor)PlayerPrefs.GetInt("EnemyColor", (int)EnemyController.eColor.RED);
        
        
        
        // The start button is faded in and pulsed through this Text's colour.
        m_textButtonStart = m_buttonStart.GetComponentInChildren<Text>();

        // Found by search, so an AudioMenu must be in the scene; starting a game waits on its
        // sound.
        m_audioMenu = GameObject.FindObjectOfType<AudioMenu>();


        m_coroutineChangingStateToTitle = null;
        
        // Sets the state directly and calls EnterTitle without ChangeStateTo, so no exit step runs
        // for a screen that was never entered.
        m_state = MenuManager.eState.TITLE;

        EnterTitle();
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (m_state == MenuManager.eState.START)
            {
                // A second Escape during the fade is ignored.
                if (m_coroutineChangingStateToTitle == null)
                {
                    m_coroutineChangingStateToTitle = StartCoroutine(ChangingStateToTitle());
                }
            }
            else if (m_state == MenuManager.eState.TITLE)
            {
                // On the title, Escape closes the config panel first; otherwise it toggles the
                // exit panel.
                if (m_panelConfig.activeSelf)
                {
                    ShowConfig();
                }
                else
                {
                    ShowExit(!m_panelExit.activeSelf);
                }
            }
        }
    }

    private void StartGame()
    {
        m_coroutineStartingGame = StartCoroutine(StartingGame());
    }

    private void StartAnimErrorColor()
    {
        // FixingAnimButtonStartGame clears this flag once the animator leaves IDLE, so the error
        // animation plays once per press.
        m_animButtonStartGame.SetBool("showError", true);

        StartCoroutine(FixingAnimButtonStartGame());
    }
    
    private void ChangeStateTo(eState newState)
    {
        // The exit step runs while m_state still names the old screen.
        switch(m_state)
        {
            case MenuManager.eState.TITLE:
                ExitTitle();
                break;

            case MenuManager.eState.START:
                ExitStart();
                break;

            default:
                break;
        }


        m_state = newState;


        switch(m_state)
        {
            case MenuManager.eState.TITLE:
                EnterTitle();
                break;

            case MenuManager.eState.START:
                EnterStart();
                break;

            default:
                break;
        }
    }



    private void EnterTitle()
    {
        m_panelTitle.SetActive(true);
        m_panelStart.SetActive(false);
        m_panelExit.SetActive(false);
        m_panelConfig.SetActive(false);


        m_animTitle.SetBool("startAction", true);
        // CheckingAnimTitle reads m_state, which is already TITLE here, so it watches the title
        // animator.
        StartCoroutine(CheckingAnimTitle());


        // Shows the cover image again and clears the black left by ChangingStateToTitle, so every
        // entry starts without the black overlay.
        m_panelConfigStart.enabled = true;
        m_panelConfigFinal.color = Color.clear;

        // The button takes no clicks and its text is invisible until the intro animation and the
        // fade-in have finished.
        m_buttonStart.enabled = false;
        Color c = m_textButtonStart.color;
        m_textButtonStart.color = new Color(c.r, c.g, c.b, 0.0f);
        


        for(int i = 0; i < m_turretColor.Length; i++)
        {
            m_turretColor[i].gameObject.SetActive(false);
        }
    }

    private void ExitTitle()
    {
        m_animTitle.SetBool("startAction", false);
    }

    private void EnterStart()
    {
        m_panelTitle.SetActive(false);
        m_panelStart.SetActive(true);
        m_panelExit.SetActive(false);
        m_panelConfig.SetActive(false);


        m_animTitleStart.SetBool("startAction", true);
        // m_state is already START here, so the check watches the start animator and then fades
        // out the cover image.
        StartCoroutine(CheckingAnimTitle());
        
        
        m_panelConfigStart.enabled = true;
        m_panelConfigFinal.color = Color.clear;

        
        
        
        m_playerSetting.UpdateColor((int)m_playerColor);
        m_enemySetting.UpdateColor((int)m_enemyColor);

        for(int i = 0; i < m_turretColor.Length; i++)
        {
            m_turretColor[i].gameObject.SetActive(true);
        }
    }

    private void ExitStart()
    {
        m_animTitleStart.SetBool("startAction", false);
    }



    private IEnumerator StartingGame()
    {
        // start
        while(!m_audioMenu.IsPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        // end
        while(m_audioMenu.IsPlaying)
        {
            yield return new WaitForEndOfFrame();
        }


        // Saved before the load call, because loading replaces this menu.
        PlayerPrefs.SetInt("PlayerColor", (int)m_playerColor);
        PlayerPrefs.SetInt("EnemyColor", (int)m_enemyColor);
        PlayerPrefs.SetString("NextScene", "main");


        SceneManager.LoadScene("load");
    }

    private IEnumerator FixingAnimButtonStartGame()
    {
        Button parentButton = m_animButtonStartGame.GetComponentInParent<Button>();
        // The button stays blocked for the whole error animation, so presses cannot stack up.
        parentButton.interactable = false;


        // Waits until the error state has begun before clearing the flag; clearing it earlier
        // could cancel the animation before it plays.
        while(m_animButtonStartGame.GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
        {
            yield return new WaitForEndOfFrame();
        }

        m_animButtonStartGame.SetBool("showError", false);


        // The button becomes interactable again only once the animator is back in IDLE.
        while(!m_animButtonStartGame.GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
        {
            yield return new WaitForEndOfFrame();
        }

        parentButton.interactable = true;
    }

    private IEnumerator CheckingAnimTitle()
    {
        // Picks the animator by the state when this starts; the state is read again after the wait
        // to choose the follow-up.
        if (m_state == eState.TITLE)
        {
            // start
            while (m_animTitle.GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
            {
                yield return new WaitForEndOfFrame();
            }

            // end
            while (m_animTitle.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else if(m_state == eState.START)
        {
            // start
            while (m_animTitleStart.GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
            {
                yield return new WaitForEndOfFrame();
            }

            // end
            while (m_animTitleStart.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            {
                yield return new WaitForEndOfFrame();
            }
        }



        // If the state changed during the wait, the follow-up for the new state runs instead.
        switch (m_state)
        {
            case MenuManager.eState.TITLE:
                StartCoroutine(EnableButtonStart());
                break;

            case MenuManager.eState.START:
                StartCoroutine(EnableConfigStart());
                break;
        }
    }

    private IEnumerator EnableButtonStart()
    {
        Color startColor = m_textButtonStart.color;
        Color finalColor = new Color(startColor.r, startColor.g, startColor.b, 0.784313725f);


        float lerpTime = 0.0f;
        // A speed of 2 makes the fade take about half a second: at 60 fps each frame adds about
        // 0.033. The clamp makes the last frame land exactly on the final colour.
        float lerpSpeed = 2.0f;

        while (lerpTime < 1.0f)
        {
            lerpTime += Time.deltaTime * lerpSpeed;

            if (lerpTime > 1.0f)
            {
                lerpTime = 1.0f;
            }


            m_textButtonStart.color = Color.Lerp(startColor, finalColor, lerpTime);

            yield return new WaitForEndOfFrame();
        }

        // Only now does the button take clicks, and the pulse starts from the faded-in alpha.
        m_buttonStart.enabled = true;
        StartCoroutine(ShowingButtonStart());
    }

    private IEnumerator ShowingButtonStart()
    {
        Color startColor = m_textButtonStart.color;
        // Forces the base alpha to the fade-in target, so the pulse always runs between 0.784 and
        // 0.392.
        startColor.a = 0.784313725f;
        Color finalColor = new Color(startColor.r, startColor.g, startColor.b, 0.392156863f);


        float lerpTime = 0.0f;
        float lerpSpeed = 1.0f;

        // While on the title: a 1 s hold, a 1 s fade down, a 0.25 s hold, then a 1 s fade back up.
        // Each inner loop also checks the state, so leaving the title stops the pulse mid-fade.
        while(m_state == MenuManager.eState.TITLE)
        {
            yield return new WaitForSeconds(1.0f);


            lerpTime = 0.0f;
            while (lerpTime < 1.0f && m_state == MenuManager.eState.TITLE)
            {
                lerpTime += Time.deltaTime * lerpSpeed;

                if (lerpTime > 1.0f)
                {
                    lerpTime = 1.0f;
                }


                m_textButtonStart.color = Color.Lerp(startColor, finalColor, lerpTime);

                yield return new WaitForEndOfFrame();
            }


            yield return new WaitForSeconds(0.25f);


            lerpTime = 0.0f;
            while (lerpTime < 1.0f && m_state == MenuManager.eState.TITLE)
            {
                lerpTime += Time.deltaTime * lerpSpeed;

                if (lerpTime > 1.0f)
                {
                    lerpTime = 1.0f;
                }
                
                
                m_textButtonStart.color = Color.Lerp(finalColor, startColor, lerpTime);

                yield return new WaitForEndOfFrame();
            }
        }
        
    }

    private IEnumerator EnableConfigStart()
    {
        Color startColor = m_panelConfigStart.color;
        // The cover goes from fully opaque to fully transparent in about half a second.
        startColor.a = 1.0f;
        Color finalColor = startColor;
        finalColor.a = 0.0f;
        


        m_panelConfigStart.enabled = true;


        float lerpTime = 0.0f;
        float lerpSpeed = 2.0f;


        while (lerpTime < 1.0f)
        {
            lerpTime += Time.deltaTime * lerpSpeed;

            if (lerpTime > 1.0f)
            {
                lerpTime = 1.0f;
            }


            m_panelConfigStart.color = Color.Lerp(startColor, finalColor, lerpTime);


            yield return new WaitForEndOfFrame();
        }

        // Disabling the image and restoring its opaque colour means the next EnterStart, which
        // only re-enables it, shows it opaque again.
        m_panelConfigStart.enabled = false;
        m_panelConfigStart.color = startColor;
    }
    
    private IEnumerator ChangingStateToTitle()
    {
        float lerpTime = 0.0f;
        float lerpSpeed = 1.0f;

        while(lerpTime < 1.0f)
        {
            lerpTime += Time.deltaTime * lerpSpeed;

            if (lerpTime > 1.0f)
            {
                lerpTime = 1.0f;
            }


            // Darkens the overlay from transparent to black in about one second; EnterTitle then
            // resets it to clear.
            m_panelConfigFinal.color = Color.Lerp(Color.clear, Color.black, lerpTime);
            

            yield return new WaitForEndOfFrame();
        }

        ChangeStateTo(eState.TITLE);
        
        // Cleared only after the switch, so Escape and start-game presses stay blocked until the
        // title has been entered.
        m_coroutineChangingStateToTitle = null;
    }





    private void Log(object message)
    {
        // A C# type name has no spaces, so the split keeps the whole name as the prefix.
        string logID = ("PR - " + this.GetType().Name.Split(' ')[0]);
        Debug.Log(logID + " :: " + message);
    }

    private void Warning(object message)
    {
        string logID = ("PR - " + this.GetType().Name.Split(' ')[0]);
        Debug.LogWarning(logID + " :: " + message);
    }

    private void Error(object message)
    {
        string logID = ("PR - " + this.GetType().Name.Split(' ')[0]);
        Debug.LogError(logID + " :: " + message);
    }

}
