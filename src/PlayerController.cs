/*
 * Moves the player's piece sideways between the board rows kept by WorldManager, either through
 * the on-screen left and right buttons or, when the saved input method is SWIPE, by holding a
 * touch to either side of it. Awake caches the scene managers, snaps the piece to its starting row
 * and applies the colour saved in PlayerPrefs to its ColorManager and renderers. Start then makes
 * the child FireController shoot. Row positions come from WorldManager.GetPosOfIndex, and the row
 * index is clamped to the same range.
 */
using UnityEngine;
using System;

public class PlayerController : MonoBehaviour
{
    #region [Structs Enums]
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

    private enum eDirection
    {
        NONE,
        LEFT,
        RIGHT
    }
    #endregion

    #region [Attributes]
    #region [Serialized]
    [SerializeField, Space(10)]
    private int m_row;
    #endregion
    #region [Private]
    private WorldManager m_world;
    private FireController m_fire;
    private GameManager m_game;
    private ColorManager m_color;
    private ManagerUI m_uiManager;
    private Camera m_camera;
    private eColor m_colorType;

    private float m_startMouseX;
    private float m_timer;

    /// <summary>
    /// Minimum seconds between two swipe moves while the touch is held.
    /// </summary>
    private static readonly float MIN_TIME_TO_MOVE = 0.2f;
    #endregion
    #endregion

    #region [Auxiliar Methods]
    #region [Getters Setters]
    public int GetRow { get { return m_row; } }
    public Color GetBaseColor { get { return m_color.GetBaseColor; } }
    #endregion
    #region [UI Buttons]
    /// <summary>
    /// Button handlers ask for the neighbouring row; out-of-range requests are clamped in
    /// UpdatePosition.
    /// </summary>
    public void OnButtonLeft()
    {
        UpdatePosition(m_row - 1);
    }

    public void OnButtonRight()
    {
        UpdatePosition(m_row + 1);
    }
    #endregion
    #endregion

    #region [Utils Methods]
    private void Awake()
    {
        m_world = FindObjectOfType<WorldManager>();
        m_fire = GetComponentInChildren<FireController>();
        m_game = FindObjectOfType<GameManager>();
        m_color = GetComponent<ColorManager>();
        m_uiManager = FindObjectOfType<ManagerUI>();
        m_camera = FindObjectOfType<Camera>();

        UpdatePosition(m_row);
        m_timer = 0.0f;
        // The stored colour index defaults to WHITE; reordering the enum changes what saved values
        // mean.
        m_colorType = (eColor)PlayerPrefs.GetInt("PlayerColor", (int)eColor.WHITE);
        m_color.SetCurrentType(ColorManager.eType.SOLDIER, GetMainColor(m_colorType));
        // Renderer.material gives each renderer its own material instance, so the colour change
        // affects only this player's meshes.
        Renderer[] renders = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
            renders[i].material.SetColor("_MainColor", m_color.GetCurrentColor);
    }

    private void Start()
    {
        m_fire.Shoot(true);
    }

    private void Update()
    {
        // Checks if the game is playing
        if (m_game.CurrentState != GameManager.eState.PLAYING)
            return;

        // If the inputMethod is not SWIPE, we DONT update the PlayerController
        if (m_uiManager.InputMethod != ManagerUI.eInputMethod.SWIPE)
            return;

        // Wait a time before doing anything
        m_timer += Time.deltaTime;
        // The timer keeps growing while no move happens, so the first move after a pause is
        // immediate; after a move it restarts, so a held touch steps one row every 0.2 s.
        if (m_timer < MIN_TIME_TO_MOVE)
            return;

        // Check if the player is holding the screen
        if (!Input.GetMouseButton(0))
            return;

        // Check if the mouse is too close to the player
        Vector3 playerPos = m_camera.WorldToScreenPoint(transform.position);
        // Dead zone of 10% of the screen width around the player's screen x; on a 1080-pixel-wide
        // screen, a touch within 108 pixels does nothing.
        if (Mathf.Abs(playerPos.x - Input.mousePosition.x) <= (Screen.width * 0.1f))
            return;

        // Reset the timer
        m_timer = 0.0f;

        // Updates the pos of the player
        if (playerPos.x < Input.mousePosition.x)
            UpdatePosition(m_row + 1);
        else
            UpdatePosition(m_row - 1);
    }

    /// <summary>
    /// Updates the pos of the player's character.
    /// </summary>
    /// <param name="row">The row where the player must be positioned</param>
    private void UpdatePosition(int row)
    {
        // GetPosOfIndex clamps the index, so a request past either edge resolves to the edge row's
        // x; if that equals the current x, the method returns without touching m_row. For example,
        // with 5 rows and the player on row 4, a request for row 5 maps to row 4's x and returns
        // early.
        float rowPos = m_world.GetPosOfIndex(row);

        if (rowPos == transform.position.x)
            return;

        float yPos = transform.position.y;
        float zPos = transform.position.z;
        transform.position = new Vector3(rowPos, yPos, zPos);

        // The stored index is clamped to 0..GetRowsNumber-1, matching the clamp in GetPosOfIndex.
        if (row < 0)
            m_row = 0;
        else if (m_world.GetRowsNumber <= row)
            m_row = m_world.GetRowsNumber - 1;

        else
            m_row = row;
    }

    /// <summary>
    /// Maps the saved colour enum to a Unity colour; unknown values fall to the default case and
    /// give black, and PINK maps to magenta.
    /// </summary>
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
