/*
 * Switches the UI layers and direction buttons to match the GameManager state, and handles the
 * pause-menu buttons. Update polls the current state each frame and only rebuilds when it differs
 * from the last state seen, so the work happens once per transition. The input method is stored in
 * PlayerPrefs under "InputMethod", and PlayerController reads it through InputMethod to decide
 * whether swipes move the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManagerUI : MonoBehaviour
{
    #region [Structs Enums]
    public enum eInputMethod
    {
        TAP,
        SWIPE
    }
    #endregion

    #region [Attributes]
    #region [Serialized]
    [SerializeField, Space(10)]
    private GameObject[] m_layerPaused;
    [SerializeField]
    private GameObject[] m_layerPlaying;
    [SerializeField]
    private GameObject[] m_layerFinished;
    [SerializeField, Space(10)]
    private GameObject[] m_dirButtonList;
    #endregion
    #region [Private]
    private GameManager m_game;
    private GameManager.eState m_oldState;
    #endregion
    #endregion

    #region [Auxiliar Methods]
    #region [Getters Setters]
    /// <summary>
    /// Read from PlayerPrefs on every access, so a change of setting takes effect without
    /// reloading; TAP is the default.
    /// </summary>
    public eInputMethod InputMethod { get { return (eInputMethod)PlayerPrefs.GetInt("InputMethod", (int)eInputMethod.TAP); } }
    #endregion
    #region [UI Buttons]
    /// <summary>
    /// Stores the scene to open next in PlayerPrefs, then switches to the "load" scene; Exit does
    /// the same with "menu".
    /// </summary>
    public void OnButtonRepeat()
    {
        PlayerPrefs.SetString("NextScene", "main");
        SceneManager.LoadScene("load");
    }

    public void OnButtonExit()
    {
        PlayerPrefs.SetString("NextScene", "menu");
        SceneManager.LoadScene("load");
    }

    public void OnButtonResume()
    {
        m_game.ChangeStateTo(GameManager.eState.PLAYING);
    }
    #endregion
    #endregion

    #region [Utils Methods]
    private void Awake()
    {
        m_game = FindObjectOfType<GameManager>();
        // Seeded with FINISHED, so the first Update refreshes the UI only if the game is not
        // already FINISHED; otherwise the objects keep their scene-authored active state.
        m_oldState = GameManager.eState.FINISHED;
    }

    private void Update()
    {
        if (m_oldState != m_game.CurrentState)
        {
            UpdateLayers(m_game.CurrentState);
            UpdateButtonList(m_game.CurrentState);

            m_oldState = m_game.CurrentState;
        }
    }

    /// <summary>
    /// Each array is shown only while the game is in its matching state and hidden otherwise.
    /// </summary>
    private void UpdateLayers(GameManager.eState state)
    {
        for (int i = 0; i < m_layerPaused.Length; i++)
            m_layerPaused[i].SetActive(state == GameManager.eState.PAUSED);
        for (int i = 0; i < m_layerPlaying.Length; i++)
            m_layerPlaying[i].SetActive(state == GameManager.eState.PLAYING);
        for (int i = 0; i < m_layerFinished.Length; i++)
            m_layerFinished[i].SetActive(state == GameManager.eState.FINISHED);
    }

    private void UpdateButtonList(GameManager.eState state)
    {
        // In TAP mode the on-screen buttons replace swiping.
        bool tap = (InputMethod == eInputMethod.TAP);
        // The input method is read only on a state change, so switching it mid-game shows or hides
        // the buttons at the next transition.
        for (int i = 0; i < m_dirButtonList.Length; i++)
            m_dirButtonList[i].SetActive((state == GameManager.eState.PLAYING) && tap);
    }
    #endregion
    #region [Prints]
    /// <summary>
    /// Logging helpers prefix each message with "PR - " and the class name.
    /// </summary>
    private void Log(System.Object message)
    {
        string className = "PR - " + this.GetType().Name.Split(' ')[0];

        Debug.Log(className + " :: " + message);
    }

    private void Warning(System.Object message)
    {
        string className = "PR - " + this.GetType().Name.Split(' ')[0];

        Debug.LogWarning(className + " :: " + message);
    }

    private void Error(System.Object message)
    {
        string className = "PR - " + this.GetType().Name.Split(' ')[0];

        Debug.LogError(className + " :: " + message);
    }
    #endregion
}
