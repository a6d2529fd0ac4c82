/*
 * Drives a colour picker for one soldier type. UpdateColor takes an eColor value as an int and
 * reports the choice to the scene's MenuManager. It then tints m_textColor, slides the
 * m_buttonSelected marker over the matching button with a coroutine, and tells TurretColor which
 * slot is selected. GetIndexNewPosition gives the slot index that both the button array and the
 * turret use, and Awake must run first to find the MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class ColorSetting : MonoBehaviour
{
	// Color codes
	public enum eType { PLAYER	= 1, ENEMY = 2 }
	public enum eColor { BLACK = 0, WHITE = 1, RED = 2, GREEN = 3, BLUE = 4, YELLOW = 5, PINK = 6, CYAN = 7 };

	// Unity vars
	[SerializeField] [Space(10f)] private eType m_soldierType;
	[SerializeField] private Image 			m_buttonSelected = null;
	[SerializeField] private TurretColor	m_turretColor = null;
	[SerializeField] private Image 			m_textColor = null;
	[SerializeField] private Button[] 		m_buttonColor = null;

	// Rest of vars
	private Coroutine m_coroutine;
	private MenuManager m_menu;

	// ------[ Setter/Getter ]-------
	public eType SoldierType
	{
		get { return m_soldierType; }
	}

	// ======[ Public ]======
	public void UpdateColor(int newColor)
	{
		// Changing request
		m_menu.UpdateSoldierSettings(m_soldierType, (eColor) newColor);

		// Updating UI
		m_textColor.color = GetColorText( (eColor) newColor );

		// The start position is read at call time, so an interrupted slide carries on from where
		// the marker stopped instead of jumping back.
		Vector2 oldPos =  m_buttonSelected.GetComponent<RectTransform>().anchoredPosition;
		int iPos = GetIndexNewPosition((eColor) newColor);
		Vector2 newPos = m_buttonColor[iPos].GetComponent<RectTransform>().anchoredPosition;

		// Move to new color
		if (m_coroutine != null) { StopCoroutine(m_coroutine); }
		// Any running slide was stopped just above, so only one coroutine writes the marker
		// position at a time.
		m_coroutine = StartCoroutine( MovingSelected(oldPos, newPos, 0.5f) );

		// Moving turret
		m_turretColor.ChangeSelected( GetIndexNewPosition((eColor) newColor) );

	}

	// ------[ Unity Call ]-------
	void Awake()
	{
		m_menu = FindObjectOfType<MenuManager>();
		m_coroutine = null;
	}

	// ======[ Private ]======
	private int GetIndexNewPosition(eColor newColor)
	{
		// RED through CYAN map to slots 0 to 5 in enum order; BLACK, WHITE and any other value
		// leave -1.
		int index = -1;

		switch (newColor)
		{
			case eColor.RED:
				index = 0;
				break;

			case eColor.GREEN:
				index = 1;
				break;

			case eColor.BLUE:
				index = 2;
				break;

			case eColor.YELLOW:
				index = 3;
				break;

			case eColor.PINK:
				index = 4;
				break;

			case eColor.CYAN:
				index = 5;
				break;

		default:
			break;
		}

		return index;
	}

	/// <summary>
	/// Colour tints use alpha 200/255, about 0.78; BLACK, WHITE and unknown values all give opaque
	/// black.
	/// </summary>
	private Color GetColorText(eColor color)
	{
		switch (color)
		{
			case eColor.BLACK:
			case eColor.WHITE:
			default:
				return Color.black;

			case eColor.RED:
				return new Color(1f, 0f, 0f, 200f/255f);

			case eColor.GREEN:
				return new Color(0f, 1f, 0f, 200f/255f);

			case eColor.BLUE:
				return new Color(0f, 0f, 1f, 200f/255f);

			case eColor.YELLOW:
				return new Color(1f, 1f, 0f, 200f/255f);

			case eColor.PINK:
				return new Color(1f, 0f, 1f, 200f/255f);

			case eColor.CYAN:
				return new Color(0f, 1f, 1f, 200f/255f);

		}

	}

	/// <summary>
	/// Moves the marker linearly over maxTime seconds. lerpSpeed is 1/maxTime, so with 0.5 at 60
	/// frames per second lerpTime grows by about 0.033 a frame and the slide ends after about 30
	/// frames.
	/// </summary>
	private IEnumerator MovingSelected(Vector2 startPos, Vector2 finalPos, float maxTime = 0.5f)
	{
		RectTransform rt = m_buttonSelected.GetComponent<RectTransform>();

		float lerpTime = 0f;
		float lerpSpeed = 1f / maxTime;

		while (lerpTime < 1f)
		{
			lerpTime += (Time.deltaTime * lerpSpeed);
			// Clamping to 1 makes the last step land exactly on finalPos and ends the loop.
			if (lerpTime > 1f) { lerpTime = 1f; }

			rt.anchoredPosition = Vector2.Lerp(startPos, finalPos, lerpTime);
			yield return new WaitForEndOfFrame();
		}

	}

	private void Log(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.Log(prefix + " :: " + message); }
	private void Warning(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogWarning(prefix + " :: " + message); }
	private void Error(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogError(prefix + " :: " + message); }
}
