/*
 * Keeps a toggle group in step with the stored input method. Start reads the InputMethod
 * preference and switches on the toggle at that index, and ChangeInputMethod writes the preference
 * back from whichever toggle is active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class InputPanel : MonoBehaviour
{
	[SerializeField] [Space(10f)] private Toggle[] m_toggleList = null;

	// ======[ Public ]======
	public void ChangeInputMethod(ToggleGroup tg)
	{
		Toggle t = tg.ActiveToggles().FirstOrDefault();

		// The choice comes from the toggle's name: a name containing Button stores TAP, Sliding
		// stores SWIPE, and any other name leaves the preference unchanged.
		if (t.name.Contains ("Button"))
		{ PlayerPrefs.SetInt("InputMethod", (int)ManagerUI.eInputMethod.TAP); } else
		if (t.name.Contains("Sliding"))
		{ PlayerPrefs.SetInt("InputMethod", (int)ManagerUI.eInputMethod.SWIPE); }

	}

	// ------[ Unity Call ]-------
	void Start()
	{
		int _method = PlayerPrefs.GetInt("InputMethod", (int)ManagerUI.eInputMethod.TAP);

		try
		{
			// The stored enum value is used as the array index, so the toggles must be ordered by
			// the enum's numbers; a bad index or a missing group is caught and logged.
			m_toggleList[_method].isOn = true;
			m_toggleList[_method].group.NotifyToggleOn(m_toggleList[_method]);
		}
		catch (Exception e)
		{ Error("Input toggle error :: " + e.Message); }

	}

	private void Log(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.Log(prefix + " :: " + message); }
	private void Warning(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogWarning(prefix + " :: " + message); }
	private void Error(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogError(prefix + " :: " + message); }

}
