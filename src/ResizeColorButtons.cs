/*
 * Places a UI element at a position chosen for the screen's shape, once, when the object wakes.
 * The screen is matched to the nearer of two portrait ratios, as in Reposition. Both anchored
 * coordinates then come from the matching entries of m_widths and m_heights.
 */
using UnityEngine;

public class ResizeColorButtons : MonoBehaviour
{
    private enum eRatio
    {
        RATIO_NONE = 0,

        RATIO_16_9 = 1,
        RATIO_16_10 = 2
    }
    


    private RectTransform m_transform;

    /// <summary>
    /// Stored as the portrait screen's width over height: 9/16 = 0.5625, 10/16 = 0.625.
    /// </summary>
    private readonly float RATIO_16_9 = 0.5625f;
    private readonly float RATIO_16_10 = 0.625f;

    
    [SerializeField]
    [Space(10)]
    private float[] m_widths = new float[2];

    [SerializeField]
    private float[] m_heights = new float[2];
    




    private void Awake()
    {
        UpdateHeights(GetCurrentRatio());
    }

    private eRatio GetCurrentRatio()
    {
        float currentRatio = (float)Screen.width / Screen.height;

        // Exact matches are tried first; any other shape goes to the nearer ratio. A 1080x2340
        // screen gives about 0.46, so it maps to 16:9.
        if (currentRatio == RATIO_16_9)
        {
            return eRatio.RATIO_16_9;
        }
        else if (currentRatio == RATIO_16_10)
        {
            return eRatio.RATIO_16_10;
        }
        else if (Mathf.Abs(RATIO_16_9 - currentRatio) < Mathf.Abs(RATIO_16_10 - currentRatio))
        {
            return eRatio.RATIO_16_9;
        }
        else
        {
            return eRatio.RATIO_16_10;
        }
    }
    
    private void UpdateHeights(eRatio ratio)
    {
        RectTransform rt = GetComponent<RectTransform>();


        if (ratio == eRatio.RATIO_NONE)
        {
            Error("No screen ratio found");
        }
        else if (rt == null)
        {
            Error("No RectTransform found");
        }
        else
        {
            // Both arrays are indexed by ratio minus one (0 for 16:9, 1 for 16:10), so each needs
            // two entries. newWidth holds the x coordinate, not a size.
            float newWidth = m_widths[(int)ratio - 1];
            float newHeight = m_heights[(int)ratio - 1];

            rt.anchoredPosition = new Vector2(newWidth, newHeight);
        }
    }
    



    private void Log(object message)
    {
        string logID = ("PR - " + this.GetType().Name.Split(' ')[0]);
        logID += "[ " + this.name.Split(' ')[0] + " ]";
        Debug.Log(logID + " :: " + message);
    }

    private void Warning(object message)
    {
        string logID = ("PR - " + this.GetType().Name.Split(' ')[0]);
        logID += "[ " + this.name.Split(' ')[0] + " ]";
        Debug.LogWarning(logID + " :: " + message);
    }

    private void Error(object message)
    {
        string logID = ("PR - " + this.GetType().Name.Split(' ')[0]);
        logID += "[ " + this.name.Split(' ')[0] + " ]";
        Debug.LogError(logID + " :: " + message);
    }

}
