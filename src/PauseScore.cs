/*
 * Holds the score label shown on the pause layer. TextScore pushes each new total through
 * UpdateTextUI, and Start tints every child Text with the ColorManager's current colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScore : MonoBehaviour
{
    #region [Attributes]
    #region [Serialized]
    [SerializeField, Space(10)]
    private ColorManager m_color;
    [SerializeField]
    private Text m_textUI;
    #endregion
    #endregion

    #region [Auxiliar Methods]
    #region [Getters Setters]
    public void UpdateTextUI(string str)
    {
        m_textUI.text = str;
    }
    #endregion
    #endregion

    #region [Utils Methods]
    private void Start()
    {
        Text[] texts = GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
            texts[i].color = m_color.GetCurrentColor;
    }
    #endregion
}
