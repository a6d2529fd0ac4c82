/*
 * Fills the end-of-game panel with the result headline and the two final scores. The three result
 * strings come from the LanguageManager codes "tie", "victory" and "defeat" on the first call and
 * are cached in fields afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFinished : MonoBehaviour
{
    #region [Attributes]
    #region [Serialized]
    [SerializeField, Space(10)]
    private Text m_textFinished;
    [SerializeField]
    private Text m_textPlayerScore;
    [SerializeField]
    private Text m_textEnemyScore;
    #endregion
    #region [Private]
    private string strTie = string.Empty;
    private string strWin = string.Empty;
    private string strDefeat = string.Empty;
    #endregion
    #endregion

    #region [Auxiliar Methods]
    public void UpdateText(GameManager.eFinalResult state, int playerScore, int enemyScore)
    {
        // The lookup repeats whenever any cached string is empty, so a code that translates to an
        // empty string is fetched again on every call.
        if(strTie == string.Empty || strWin == string.Empty || strDefeat == string.Empty)
        {
            LanguageManager lang = FindObjectOfType<LanguageManager>();

            strTie = lang.GetFromCode("tie");
            strWin = lang.GetFromCode("victory");
            strDefeat = lang.GetFromCode("defeat");
        }

        switch (state)
        {
            case GameManager.eFinalResult.TIE:
                m_textFinished.text = strTie;
                break;

            case GameManager.eFinalResult.PLAYER:
                m_textFinished.text = strWin;
                break;

            case GameManager.eFinalResult.ENEMY:
                m_textFinished.text = strDefeat;
                break;

            // Any other result leaves the headline as it was, while both scores are still written.
            default:
                break;
        }

        m_textPlayerScore.text = playerScore.ToString();
        m_textEnemyScore.text = enemyScore.ToString();
    }
    #endregion
    #region [Prints]
    /// <summary>
    /// Logging helpers tag each message with "PR - " and the class name.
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
