/*
 * Drives an enemy soldier that hops between rows at random intervals during play and fires through
 * its child FireController. Awake reads the color choice from PlayerPrefs, tints every child
 * renderer, snaps to the serialized start row through WorldManager and picks the first wait. Start
 * then begins shooting. In Update, each time the timer passes a random wait between
 * m_minTimeToMove and m_maxTimeToMove, the enemy steps one row toward a target row, and it draws a
 * new target once it arrives, so it moves in short runs rather than jumps.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    //Variables
    [Space(10)]
    [SerializeField]
    private int m_row;
    private WorldManager m_world;
    private FireController m_fire;
    private GameManager m_game;
    private ColorManager m_color;
    private int m_nextRow;
    private float m_timer;
    private float m_timeToMove;

    [SerializeField]
    private float m_minTimeToMove = 0.2f;
    [SerializeField]
    private float m_maxTimeToMove = 0.8f;

    //Variables Color
    private eColor m_colorType;

    //Define
    public enum eColor
    {
        BLACK,
        WHITE,
        RED,
        GREEN,
        BLUE,
        YELLOW,
        PINK,
        CYAN
    }

    //Get Variables
    public int GetRow
    {
        get { return m_row; }
    }
    public Color GetBaseColor
    {
        get { return m_color.GetBaseColor; }
    }

    //Awake
    private void Awake()
    {
        m_world = FindObjectOfType<WorldManager>();
        m_fire = GetComponentInChildren<FireController>();
        m_game = FindObjectOfType<GameManager>();
        m_color = GetComponent<ColorManager>();

        UpdatePosition (m_row);
        m_timer = 0;
        m_timeToMove = Random.Range (m_minTimeToMove, m_maxTimeToMove);

        //Inicializamos el color del soldado
        m_colorType = (eColor)PlayerPrefs.GetInt("EnemyColor", (int)eColor.WHITE);
        m_color.SetCurrentType(ColorManager.eType.SOLDIER, GetMainColor(m_colorType));
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for(int i = 0; i < renderers.Length; i++)
        {
            // Each renderer gets its own material instance through .material, tinted with the
            // darkened soldier color.
            renderers[i].material.SetColor("_MainColor", m_color.GetCurrentColor);
        }
    }
    private void Start()
    {
        // Start runs after every Awake, so the fire controller's bullet pool already exists here.
        m_fire.Shoot(true);
    }
    private void Update()
    {
        if(m_game.CurrentState != GameManager.eState.PLAYING)
        {
            return;
        }

        m_timer += Time.deltaTime;

        if(m_timer >= m_timeToMove)
        {
            m_timer = 0;
            m_timeToMove = Random.Range (m_minTimeToMove, m_maxTimeToMove);

            // m_nextRow starts at 0, so an enemy placed above row 0 first walks down to it.
            // Example: from row 1 with target 3 it steps to 2, then to 3, then draws a new target.
            // Drawing the current row means no move until the next interval.
            if(m_nextRow == m_row)
            {
                // The upper bound is exclusive, so targets span every row index from 0 to
                // GetRowsNumber - 1.
                m_nextRow = Random.Range(0, m_world.GetRowsNumber);
            }

            if(m_nextRow < m_row)
            {
                UpdatePosition(m_row - 1);
            }
            else if (m_nextRow > m_row)
            {
                UpdatePosition (m_row + 1);
            }
        }
    }

    //Funcions
    private void UpdatePosition(int row)
    {
        float posX = m_world.GetPosOfIndex(row);

        // m_row changes only when the x position differs, and the stored index is clamped into 0
        // to GetRowsNumber - 1.
        if(posX != transform.position.x)
        {
            float posY = transform.position.y;
            float posZ = transform.position.z;

            transform.position = new Vector3(posX, posY, posZ);
            if(row < 0)
            {
                m_row = 0;
            }
            else if( m_world.GetRowsNumber <= row)
            {
                m_row = m_world.GetRowsNumber - 1;
            }
            else
            {
                m_row = row;    
            }
        }
    }
    private Color GetMainColor(eColor color)
    {
        switch(color)
        {
            case eColor.BLACK:
            default:
                return Color.black;
            case eColor.WHITE:
                return Color.white;
            case eColor.RED:
                return Color.red;
            case eColor.GREEN:
                return Color.green;
            case eColor.BLUE:
                return Color.blue;
            case eColor.YELLOW:
                return Color.yellow;
            case eColor.PINK:
                return Color.magenta;
            case eColor.CYAN:
                return Color.cyan;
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
