/*
 * Shows the current language in a toggle group when the panel starts: English and any unlisted
 * language select the first toggle, Spanish the second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LanguagePanel : MonoBehaviour
{
	[Space(10f)]
	[SerializeField] private LanguageManager m_langManager = null;
	[SerializeField] private Toggle[] m_toggleList = null;

	// ------[ Unity Call ]-------
	void Start()
	{
		int _index = -1;

		switch (m_langManager.CurrentLanguage)
		{
			case SystemLanguage.English:
			default:
				_index = 0;
				break;

			case SystemLanguage.Spanish:
				_index = 1;
				break;
		}

		try
		{
			// NotifyToggleOn lets the group switch its other toggles off; a missing toggle or
			// group is caught and logged instead of stopping Start.
			m_toggleList[_index].isOn = true;
			m_toggleList[_index].group.NotifyToggleOn(m_toggleList[_index]);
		}
		catch (Exception e)
		{ Error("Language toggle error :: " + e.Message); }

	}

	private void Log(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.Log(prefix + " :: " + message); }
	private void Warning(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogWarning(prefix + " :: " + message); }
	private void Error(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogError(prefix + " :: " + message); }
}
