/*
 * Moves a UI element to a height chosen for the screen's shape, once, when the object wakes.
 * GetCurrentRatio maps the screen to the nearer of two portrait ratios. UpdateHeights then takes
 * the matching entry of m_heights and keeps the current horizontal position.
 */
using UnityEngine;

public class Reposition : MonoBehaviour
{
    private enum eRatio
    {
        RATIO_NONE = 0,

        RATIO_16_9 = 1,
        RATIO_16_10 = 2
    }
    


    private RectTransform m_transform;

    private readonly float RATIO_16_9 = 0.5625f;
    private readonly float RATIO_16_10 = 0.625f;

    
    [Space(10)]
    [SerializeField] private float[] m_heights = new float[2];
    



    private void Awake()
    {
        UpdateHeights(GetCurrentRatio());
    }

    private eRatio GetCurrentRatio()
    {
        // Width over height: 1080x1920 gives 0.5625 and 1200x1920 gives 0.625. A landscape
        // 1920x1080 gives about 1.78, which is nearer 0.625 and so maps to 16:10. The comparison
        // is strict, so a tie falls to 16:10.
        float currentRatio = (float)Screen.width / Screen.height;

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
            float newWidth = rt.anchoredPosition.x;
            // Real ratios start at 1, so 16:9 reads index 0 and 16:10 reads index 1; the array
            // needs two entries.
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
