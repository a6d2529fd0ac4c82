/*
 * Serves translated UI strings. CreateDictionary parses the JSON TextAsset, picks its ENG or ESP
 * section, copies each key in DIC_CODES into m_dic, saves the language to PlayerPrefs and
 * refreshes every LangController in m_texts. Awake builds the dictionary from the saved language,
 * falling back to the system language. GetFromCode rebuilds it lazily when it is empty, and
 * ChangeLanguage lets a toggle group switch languages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using SimpleJSON;
using System.Collections.Generic;

public class LanguageManager : MonoBehaviour
{
	[SerializeField] [Space(10f)] private TextAsset m_translates = null;
	[SerializeField] [Space(10f)] private LangController[] m_texts = null;
	private Dictionary<string, string> m_dic = null;
	private SystemLanguage m_language;

	// Codes
	private readonly string[] DIC_CODES = new string[]
	{ "start", "player", "enemy", "colorError", "quitQuestion", "yes", "no", "updating",
	  "loading", "menu", "playerScore", "enemyScore", "resume",	"tie", "victory",
	  "defeat", "exit", "repeat", "settings", "language", "inputMethod", "swipe", "tapButtons", "listenerVolume" };

	// ------[ Setter/Getter ]-------
	public SystemLanguage CurrentLanguage
	{
		get { return m_language; }
	}

	// ======[ Public ]======
	public string GetFromCode(string code)
	{
		// An empty dictionary is rebuilt here, for example when another object's Awake asks for a
		// string before this Awake has run.
		if (m_dic == null || m_dic.Count <= 0)
		{ CreateDictionary((SystemLanguage) PlayerPrefs.GetInt("CurrentLanguage", (int) Application.systemLanguage)); }

		// Checking
		if (!m_dic.ContainsKey(code)) {
			// An unknown code logs an error and returns an empty string instead of throwing, so
			// the caller shows blank text.
			Error("Code[ " + code + " ] cannot be found in translation");
			return string.Empty;
		}

		string str = string.Empty;
		if (!m_dic.TryGetValue(code, out str)) {
			Error("Value cannot be found with code[ " + code + " ] in translation");
			return string.Empty;
		}

		return str;

	}

	public void UpdateLanguage(SystemLanguage language)
	{ CreateDictionary(language); }

	// ------[ Outside call ]-------
	public void ChangeLanguage(ToggleGroup tg)
	{
		Toggle t = tg.ActiveToggles().FirstOrDefault();

		// The language comes from the active toggle's name; a name with neither Spanish nor
		// English keeps the current dictionary but the texts are still refreshed.
		if (t.name.Contains("Spanish"))
		{ UpdateLanguage(SystemLanguage.Spanish); }
		else
		if (t.name.Contains("English"))
		{ UpdateLanguage(SystemLanguage.English); }

		// Updating texts
		for (int i = 0; i < m_texts.Length; i++)
		{ m_texts[i].UpdateTranslation(); }

	}

	// ------[ Unity Call ]-------
	void Awake()
	{
		if (m_dic == null)
		{
			int _language = PlayerPrefs.GetInt("CurrentLanguage", (int) Application.systemLanguage);
			CreateDictionary((SystemLanguage) _language);
		}

	}

	// ======[ Private ]======
	private void CreateDictionary(SystemLanguage language)
	{
		// Creating dictionary
		m_dic = new Dictionary<string, string>();

		// Parsing file
		JSONNode _json = JSON.Parse(m_translates.text);

		// Checking JSON
		if (_json == null)
		{
			// After a parse failure m_dic stays empty and m_language is not updated, so the next
			// GetFromCode tries to build it again.
			Error("JSON cannot be parsed");
			return;
		}

		// Changing language
		switch (language) {
			case SystemLanguage.English:
			// Any language other than Spanish, including an unlisted system language, falls back
			// to the ENG section.
			default:
				_json = _json["ENG"];
				break;

			case SystemLanguage.Spanish:
				_json = _json["ESP"];
				break;

		}

		// Iterate over codes
		string _value = string.Empty;
		for (int i = 0; i < DIC_CODES.Length; i++)
		{
			try
			{
				// Add to dictionary simplifiying JSON parsing
				_value = _json[ DIC_CODES[i] ];
				// Add throws on a repeated key; each failure is logged and the loop moves on to
				// the next code.
				m_dic.Add(DIC_CODES[i],  _value);
			}
			catch (System.Exception e)
			{ Error("Code[ " + DIC_CODES[i] + " ] cannot be cautgh :: " + e.Message); }
		}

		// Save
		m_language = language;
		// Every rebuild stores the choice.
		PlayerPrefs.SetInt("CurrentLanguage", (int)m_language);

		// Updating translation
		for (int i = 0; i < m_texts.Length; i++)
		{ m_texts[i].UpdateTranslation(); }

	}
	
	private void Log(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.Log(prefix + " :: " + message); }
	private void Warning(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogWarning(prefix + " :: " + message); }
	private void Error(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogError(prefix + " :: " + message); }
}
