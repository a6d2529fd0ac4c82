/*
 * Positions the top background, text labels and direction buttons vertically for the device's
 * aspect ratio, once, in Awake. The screen's width-to-height ratio is matched to the nearer of
 * 9/16 or 10/16, and that choice picks the serialized height used for each group of
 * RectTransforms.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpperTextResize : MonoBehaviour
{
    #region [Structs Enums]
    private enum eRatio
    {
        RATIO_NONE,
        RATIO_16_9,
        RATIO_16_10
    }
    #endregion

    #region [Attributes]
    #region [Serialized]
    [SerializeField, Space(10)]
    private RectTransform m_transformBackground;
    [SerializeField]
    private float[] m_heightsBackground;
    [SerializeField, Space(10)]
    private RectTransform[] m_transformText;
    [SerializeField]
    private float[] m_heightsText;
    [SerializeField, Space(10)]
    private RectTransform[] m_buttonDirection;
    [SerializeField]
    private float[] m_heightsButton;
    #endregion
    #region [Private]
    /// <summary>
    /// Width divided by height, so these describe portrait screens: 1080x1920 gives exactly 0.5625.
    /// </summary>
    private readonly float RATIO_16_9 = 9.0f / 16.0f;
    private readonly float RATIO_16_10 = 10.0f / 16.0f;
    #endregion
    #endregion

    #region [Utils Methods]
    private void Awake()
    {
        UpdateHeights(GetCurrentRatio());
    }

    private eRatio GetCurrentRatio()
    {
        float ratio = (float)Screen.width / Screen.height;

        if (ratio == RATIO_16_9)
            return eRatio.RATIO_16_9;
        if (ratio == RATIO_16_10)
            return eRatio.RATIO_16_10;

        // Other ratios go to the nearer value; 0.6 is 0.0375 from 9/16 and 0.025 from 10/16, so it
        // picks 16:10. A tie also picks 16:10.
        if (Mathf.Abs(RATIO_16_9 - ratio) < Mathf.Abs(RATIO_16_10 - ratio))
            return eRatio.RATIO_16_9;
        return eRatio.RATIO_16_10;
    }

    private void UpdateHeights(eRatio ratio)
    {
        if(ratio == eRatio.RATIO_NONE)
        {
            Error("No screen ratio found");
            return;
        }

        float xPos = 0.0f, yPos = 0.0f;
        
        xPos = m_transformBackground.anchoredPosition.x;
        // The enum value minus one indexes each heights array: 16:9 reads entry 0 and 16:10 reads
        // entry 1, so every heights array needs at least two entries.
        yPos = m_heightsBackground[((int)ratio) - 1];
        m_transformBackground.anchoredPosition = new Vector2(xPos, yPos);

        yPos = m_heightsText[((int)ratio) - 1];
        // Only the y of each anchored position changes; x is kept.
        for (int i = 0; i < m_transformText.Length; i++)
        {
            xPos = m_transformText[i].anchoredPosition.x;

            m_transformText[i].anchoredPosition = new Vector2(xPos, yPos);
        }

        yPos = m_heightsButton[((int)ratio) - 1];
        for (int i = 0; i < m_buttonDirection.Length; i++)
        {
            xPos = m_buttonDirection[i].anchoredPosition.x;

            m_buttonDirection[i].anchoredPosition = new Vector2(xPos, yPos);
        }
    }
    #endregion
    #region [Prints]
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
