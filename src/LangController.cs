/*
 * Fills the Text on the same object with the string that the scene's LanguageManager returns for
 * the serialized code. References are found lazily, so UpdateTranslation works whether or not
 * Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangController : MonoBehaviour
{
    #region [Attributes]
    #region [Serialized]
    [SerializeField, Space(10)]
    private string m_code;
    #endregion
    #region [Private]
    private LanguageManager m_langManager;
    private Text m_textUI;
    #endregion
    #endregion

    #region [Auxiliar Methods]
    public void UpdateTranslation()
    {
        // Both references are fetched together, so a null manager also triggers the Text lookup.
        if(m_langManager == null)
        {
            m_langManager = FindObjectOfType<LanguageManager>();
            m_textUI = GetComponent<Text>();
        }

        m_textUI.text = m_langManager.GetFromCode(m_code);
    }
    #endregion
    #region [Utils Methods]
    private void Awake()
    {
        if (m_langManager == null)
        {
            m_langManager = FindObjectOfType<LanguageManager>();
            m_textUI = GetComponent<Text>();
        }
    }
    #endregion
}
