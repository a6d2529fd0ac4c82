/*
 * Copies the serialized scale into the font size of the Text on the same object whenever the value
 * changes at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFinishedScale : MonoBehaviour
{
    #region [Attributes]
    #region [Serialized]
    [SerializeField, Space(10)]
    private float m_textScale;
    #endregion
    #region [Private]
    private Text m_textFinished;
    private float m_oldScale;
    #endregion
    #endregion

    #region [Utils Methods]
    private void Awake()
    {
        m_textFinished = GetComponent<Text>();
        // Starts at -1 so the first Update applies the size; fractional scales are floored, so
        // 42.7 gives 42.
        m_oldScale = -1;
    }

    private void Update()
    {
        if (m_oldScale != m_textScale)
        {
            m_textFinished.fontSize = Mathf.FloorToInt(m_textScale);
            m_oldScale = m_textScale;
        }
    }
    #endregion
}
