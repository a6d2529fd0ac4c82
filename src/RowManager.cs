/*
 * Controls one board row: which side owns it (none, player or enemy), the colour of its main cube
 * and its particle effect. Awake finds three child renderers by name and caches the ColorManager,
 * player, enemy and particle system. WorldManager.Start then calls ResetType with the board's base
 * colour, and later UpdateType recolours the row for its new owner. Both public methods re-run the
 * lazy lookups, so they do not depend on Awake having found everything.
 */
using UnityEngine;

public class RowManager : MonoBehaviour
{
    #region [Structs Enums]
    public enum eType
    {
        NONE,
        PLAYER,
        ENEMY
    }
    #endregion

    #region [Attributes]
    #region [Private]
    private Renderer m_render;
    private Renderer[] m_childRenders;
    private ColorManager m_color;
    private PlayerController m_player;
    private EnemyController m_enemy;
    private ParticleSystem m_particles;        

    private eType m_type; // Defines the actual state of the Sprite           
    #endregion
    #endregion

    #region [Auxiliar Methods]
    #region [Getters Setters]
    /// <summary>
    /// Used by WorldManager.GetColorNumber to count the rows that share a colour.
    /// </summary>
    public Color GetBaseColor
    {
        get { return m_color.GetBaseColor; }
    }

    public eType GetCurrentType { get { return m_type; } }
    #endregion

    #region [Utils Methods]
    /// <summary>
    /// Resets ownership to NONE, paints the main cube with the given base colour through a ROW
    /// entry in the ColorManager, and stops the particles. It relies on m_render, which only
    /// SetChildRenders assigns.
    /// </summary>
    public void ResetType(Color baseColor)
    {
        m_type = eType.NONE;

        // Finds anything that may be missing
        if (m_color == null)
            m_color = GetComponent<ColorManager>();
        if (m_player == null)
            m_player = FindObjectOfType<PlayerController>();
        if (m_enemy == null)
            m_enemy = FindObjectOfType<EnemyController>();
        if (m_particles == null)
            m_particles = GetComponentInChildren<ParticleSystem>();

        m_color.SetCurrentType(ColorManager.eType.ROW, baseColor);
        m_render.material.SetColor("_MainColor", m_color.GetCurrentColor);
        m_particles.Stop();
    }

    public void UpdateType(eType newType)
    {
        // Inactive or disabled rows ignore ownership changes, including rows that were disabled
        // when SetChildRenders failed.
        if (!isActiveAndEnabled)
            return;

        // Checks
        if (m_childRenders == null)
        {
            if(!SetChildRenders())
            {
                string text = "ChildRenders of " + name.Split(' ')[0] + " cannot be found";
                Error(text + ". This component will be disabled");
                enabled = false;
                return;
            }
        }
        if (m_color == null)
            m_color = GetComponent<ColorManager>();
        if (m_player == null)
            m_player = FindObjectOfType<PlayerController>();
        if (m_enemy == null)
            m_enemy = FindObjectOfType<EnemyController>();
        if (m_particles == null)
            m_particles = GetComponentInChildren<ParticleSystem>();

        // NONE and any unknown value use white with transparent particles; PLAYER and ENEMY take
        // the base colour of the PlayerController or EnemyController found with FindObjectOfType.
        m_type = newType;
        switch (m_type)
        {
            case eType.NONE:
            default:
                m_color.SetCurrentType(ColorManager.eType.ROW, Color.white);
                m_particles.startColor = Color.clear;
                break;

            case eType.PLAYER:
                m_color.SetCurrentType(ColorManager.eType.ROW, m_player.GetBaseColor);
                m_particles.startColor = m_player.GetBaseColor;
                break;

            case eType.ENEMY:
                m_color.SetCurrentType(ColorManager.eType.ROW, m_enemy.GetBaseColor);
                m_particles.startColor = m_enemy.GetBaseColor;
                break;
        }
        // Particles restart on every update, including a change to NONE, where their start colour
        // is clear.
        m_render.material.SetColor("_MainColor", m_color.GetCurrentColor);
        m_particles.Play();
    }
    #endregion
    #endregion

    #region [Utils Methods]
    private void Awake()
    {
        // Checks
        if (m_childRenders == null)
        {
            if (!SetChildRenders())
            {
                string text = "ChildRenders of " + name.Split(' ')[0] + " cannot be found";
                Error(text + ". This component will be disabled");
                enabled = false;
                return;
            }
        }
        if (m_color == null)
            m_color = GetComponent<ColorManager>();
        if (m_player == null)
            m_player = FindObjectOfType<PlayerController>();
        if (m_enemy == null)
            m_enemy = FindObjectOfType<EnemyController>();
        if (m_particles == null)
            m_particles = GetComponentInChildren<ParticleSystem>();
    }

    /// <summary>
    /// Sorts child renderers by name: "Cube0" becomes the main renderer, and "Up" and "Down" fill
    /// the two child slots. The checks run in that order, so a name containing several keys counts
    /// only for the first. Success needs exactly three matches; a missing piece or a duplicate key
    /// (for example two "Up" children, giving a count of 4) returns false.
    /// </summary>
    private bool SetChildRenders()
    {
        // Initializes
        int count = 0;
        m_childRenders = new Renderer[2];

        // Gets the list of children and assigns the correct objects to the corresponded variables
        Renderer[] renders = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            if (renders[i].name.Contains("Cube0")) // m_render
            {
                m_render = renders[i];
                count++;
            }
            else if (renders[i].name.Contains("Up")) // m_childRenders[0]
            {
                m_childRenders[0] = renders[i];
                count++;
            }
            else if (renders[i].name.Contains("Down")) // m_childRenders[1]
            {
                m_childRenders[1] = renders[i];
                count++;
            }
        }
        if (count != 3)
            return false;

        return true;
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
