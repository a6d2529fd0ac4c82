/*
 * Holds the board's rows in order and answers questions about them: the x position of a row index,
 * how many rows there are, and how many rows share a base colour. Start resets each row to the
 * serialized base colour.
 */
using UnityEngine;

public class WorldManager : MonoBehaviour
{
    #region [Attributes]
    #region [Serialized]
    [Space(10)]
    public Renderer[]   m_border;
    public RowManager[] m_rows;
    [Space(10)]
    public Color m_baseColor = Color.gray;
    #endregion
    #endregion

    #region [Auxiliar Methods]
    #region [Getters Setters]
    public int GetRowsNumber { get { return m_rows.Length; } }
    public int GetMaxRowNumber { get { return m_rows.Length; } }

    /// <summary>
    /// Returns the pos of the specified row.
    /// </summary>
    /// <param name="row">Number of the row, clamped to the valid range.</param>
    /// <returns>X-Pos of the row.</returns>
    public float GetPosOfIndex(int row)
    {
        if (row < 0)
            row = 0;
        else if (m_rows.Length <= row)
            row = m_rows.Length - 1;

        return m_rows[row].transform.position.x;
    }

    /// <summary>
    /// Uses exact Color equality against each row's ColorManager base colour.
    /// </summary>
    public int GetColorNumber(Color baseColor)
    {
        int count = 0;
        for (int i = 0; i < m_rows.Length; i++)
            if (m_rows[i].GetBaseColor == baseColor)
                count++;

        return count;
    }
    #endregion
    #endregion

    #region [Utils Methods]
    private void Start()
    {
        // Resets the values of the board
        for (int i = 0; i < m_rows.Length; i++)
            m_rows[i].ResetType(m_baseColor);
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
