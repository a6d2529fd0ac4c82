/*
 * Applies the inspector font size to the TextMesh whenever it changes, checking every frame;
 * UpdateTextMesh shows an integer.
 */
using UnityEngine;

public class LoadingText : MonoBehaviour
{
	[Space(10f)]
	[SerializeField] private float m_textSize;

	// Text mesh data
	private TextMesh m_textMesh;
	private int m_numberText;

	private float m_oldTextSize;

	// ======[ Private ]======
	private void UpdateTextMesh(int newValue)
	{
		m_numberText 		= newValue;
		m_textMesh.text 	= m_numberText.ToString();
	}

	// ------[ Unity Call ]-------
	void Awake()
	{
		m_textMesh 			= GetComponent<TextMesh>();
		// -1 differs from any normal size, so the first Update applies m_textSize.
		m_oldTextSize 		= -1f;
	}

	void Update()
	{
		// Control if changes in publicVars
		if (m_oldTextSize != m_textSize)
		{
			m_textMesh.fontSize = Mathf.FloorToInt(m_textSize);
			m_oldTextSize = m_textSize;
		}

	}

}
