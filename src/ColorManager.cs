/*
 * Holds an object's base color and its role, and derives a display tint for that role.
 * SetCurrentType must be called before GetCurrentColor gives a meaningful value. The base color
 * itself is never altered, and it is the value used for scoring and comparisons.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    //Variables
    private eType m_type;
    private Color m_color;
    private Renderer[] m_renders;

    //Define
    public enum eType
    {
        SOLDIER,
        BULLET,
        ROW
    }

    //Get Variables
    public eType GetCurrentType
    {
        get { return m_type;}
    }
    public Color GetCurrentColor
    {
        get { return GetRendererColor (m_color);}
    }
    public Color GetBaseColor
    {
        get {return m_color;}
    }

    //Funciones
    public void SetCurrentType(eType newType, Color newColor)
    {
        m_type = newType;
        m_color = newColor;
    }
    public bool AreEquals(ColorManager c1, ColorManager c2)
    {
        // Compares the two arguments' base colors exactly; the instance it is called on plays no
        // part.
        return c1.GetBaseColor == c2.GetBaseColor;
    }

    //Functions
    private void OnEnable ()
    {
        if(m_renders == null || m_renders.Length <= 0)
        {
            m_renders = GetComponentsInChildren<Renderer>();
        }
    }
    private Color GetRendererColor(Color color)
    {
        // Multiplying a Color scales alpha too. For red (1,0,0,1), SOLDIER gives (0.75,0,0,0.75),
        // BULLET gives (1,0.75,0.75,1) and ROW gives (0.5,0.25,0.25,0.5).
        switch(m_type)
        {
            case eType.SOLDIER:
            default:
                return color * 0.75f;
            case eType.BULLET:
                return Color.Lerp (color, Color.white, 0.75f);
            case eType.ROW:
                return Color.Lerp (color, Color.white, 0.5f) * 0.5f;
        }
    }

    //Log
    private void Log(object message)
    {
        string className = "PR - " + this.GetType().Name.Split(' ')[0];
        Debug.Log (className + " :: " + message);
    }
    private void Warning(object message)
    {
        string className = "PR - " + this.GetType().Name.Split(' ')[0];
        Debug.LogWarning (className + " :: " + message);
    }
    private void Error(object message)
    {
        string className = "PR - " + this.GetType().Name.Split(' ')[0];
        Debug.LogError (className + " :: " + message);
    }
}
