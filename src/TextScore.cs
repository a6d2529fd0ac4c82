/*
 * Keeps the running score shown in the Text on this object and mirrors it into the PauseScore
 * label. Each ChangeScore call with a real colour recolours the text and sets the Animator's
 * "changedValue" bool, which a coroutine clears once the Animator has left its IDLE state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextScore : MonoBehaviour
{
    #region [Attributes]
    #region [Serialized]
    [SerializeField]
    private PauseScore m_pauseScore;
    [SerializeField, Space(10)]
    private float m_textSize = 64.0f;
    #endregion
    #region [Private]
    private Text m_textScore;
    private Animator m_animator;
    private Coroutine m_coroutine;
    /// <summary>
    /// Starts at -1, so Start's ChangeScore(0, Color.clear) gives -1, clamps it to 0 and shows "0".
    /// </summary>
    private int m_score = -1;
    private float m_oldTextSize = -1;
    #endregion
    #endregion

    #region [Auxiliar Methods]
    #region [Getters Setters]    
    public void ChangeScore(int scoreChange, Color currentColor)
    {
        // The change is added to the total, which never drops below 0.
        m_score += scoreChange;
        if (m_score < 0)
            m_score = 0;

        m_textScore.text = m_score.ToString();
        m_pauseScore.UpdateTextUI(m_score.ToString());

        // Color.clear means the score changes without recolouring or animation.
        if(currentColor != Color.clear)
        {
            m_textScore.color = currentColor;

            AlertToAnimator();
        }

    }
    #endregion
    #endregion

    #region [Utils Methods]
    private void Awake()
    {
        m_textScore = GetComponent<Text>();
        m_animator = GetComponent<Animator>();
    }

    private void Start()
    {
        ChangeScore(0, Color.clear);

        AlertToAnimator();
    }

    private void Update()
    {
        if (m_oldTextSize != m_textSize)
        {
            m_textScore.fontSize = Mathf.FloorToInt(m_textSize);
            m_oldTextSize = m_textSize;
        }
    }
    #endregion
    #region [Corutines]
    /// <summary>
    /// Manages the actions of the Animator
    /// </summary>
    private void AlertToAnimator()
    {
        // Only one reset coroutine runs at a time; stopping the older one keeps it from clearing
        // the bool that this call has just set.
        m_animator.SetBool("changedValue", true);

        // If a previous corutine was running, delete it
        if(m_coroutine != null)
            StopCoroutine(m_coroutine);

        m_coroutine = StartCoroutine(ResetAnimatorBool());
    }

    /// <summary>
    /// Controls the end of the animation to return to initial-state.
    /// </summary>
    private IEnumerator ResetAnimatorBool()
    {
        // Waits frame by frame while layer 0 is in IDLE, then clears the bool once the layer has
        // left that state.
        while(m_animator.GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
            yield return new WaitForEndOfFrame();

        m_animator.SetBool("changedValue", false);

        m_coroutine = null;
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
