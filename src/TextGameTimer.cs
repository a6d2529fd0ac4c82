/*
 * Shows the seconds left in the match, computed each frame from GameManager's MAX_GAME_TIME and
 * CurrentGameTime. The text fades from white to red as time runs out, and the Animator's "alert"
 * bool is set once when ten seconds or fewer remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextGameTimer : MonoBehaviour
{
    #region [Attributes]
    #region [Serialized]
    [SerializeField]
    private float m_textSize = 64.0f;
    #endregion
    #region [Private]
    private GameManager m_game;
    private Text m_textTimer;
    private Animator m_animator;
    private float m_maxTimer;
    private float m_oldTextSize = -1;
    private bool m_animLaunched;
    #endregion
    #endregion

    #region [Utils Methods]
    private void Awake()
    {
        m_game = FindObjectOfType<GameManager>();
        m_textTimer = GetComponent<Text>();
        m_animator = GetComponent<Animator>();
        m_maxTimer = m_game.MAX_GAME_TIME;
    }

    private void Start()
    {
        m_animator.SetBool("alert", false);

        m_textTimer.fontSize = Mathf.FloorToInt(m_textSize);
        m_textTimer.fontStyle = FontStyle.Normal;
    }

    private void Update()
    {
        float leftTime = m_maxTimer - m_game.CurrentGameTime;
        // "0." formats with no decimal places and rounds, so 9.6 seconds shows as "10".
        m_textTimer.text = leftTime.ToString("0.");

        m_textTimer.color = GetTextColor(leftTime);

        if (!m_animLaunched && leftTime <= 10)
        {
            m_animator.SetBool("alert", true);
            m_animLaunched = true;
        }

        // m_oldTextSize starts at -1, so the first Update reapplies the size and switches the
        // style to bold, overriding the Normal style set in Start.
        if (m_oldTextSize != m_textSize)
        {
            m_textTimer.fontSize = Mathf.FloorToInt(m_textSize);
            m_textTimer.fontStyle = FontStyle.Bold;
            m_oldTextSize = m_textSize;
        }
    }

    /// <summary>
    /// The red channel stays 1 while green and blue rise from 0 to 1 with the remaining share of
    /// time; with a 60 s maximum and 30 s left, the colour is (1, 0.5, 0.5). Lerp clamps the share
    /// to 0..1.
    /// </summary>
    private Color GetTextColor(float leftTime)
    {
        Color color = Color.red;
        float proportion = leftTime / m_maxTimer;

        color.g = Mathf.Lerp(Color.red.g, Color.white.g, proportion);
        color.b = Mathf.Lerp(Color.red.b, Color.white.b, proportion);

        return color;
    }
    #endregion
}
