/*
 * Shows a progress bar while it loads the scene named by the NextScene preference. Awake fetches
 * the two captions from LanguageManager and Start launches LoadingScene. OnDisable resets
 * NextScene to menu, so a later load with no new value goes to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadManager : MonoBehaviour
{
	[Space(10f)]
	public RectTransform m_barManager = null;
	public Text m_barText = null;

	AsyncOperation m_ao;
	private string strUpdating;
	private string strLoading;

	// ------[ Unity Call ]-------
	void Awake()
	{
		LanguageManager _langManager = FindObjectOfType<LanguageManager>();
		strUpdating = _langManager.GetFromCode("updating");
		strLoading = _langManager.GetFromCode("loading");
	}

	void Start()
	{
		// Getting next scene
		string nextScene = PlayerPrefs.GetString("NextScene", "menu");
		StartCoroutine( LoadingScene(nextScene) );
	}

	void OnDisable()
	{ PlayerPrefs.SetString("NextScene", "menu"); }

	private IEnumerator LoadingScene(string strScene)
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		m_ao = SceneManager.LoadSceneAsync(strScene);
		m_ao.priority = 0;
		// While activation is held back, progress stops at 0.9 until activation is allowed, which
		// is why the loop below waits for 0.9 and not 1.
		m_ao.allowSceneActivation = false;

		float startTime = Time.time;

		// Loading scene
		while (m_ao.progress < 0.9f)
		{
			m_barManager.localScale = new Vector3(m_ao.progress, 1f, 1f);
			// At progress 0.45 the text reads the updating caption, then "... 45%".
			m_barText.text = strUpdating + "... " + (m_ao.progress * 100f).ToString("0.") + "%";
			yield return new WaitForEndOfFrame();
		}

		// Finish bar progress
		m_barManager.localScale = new Vector3(1f, 1f, 1f);

		// If less than 0.5, lerp the bar
		if (Time.time - startTime < 0.5f)
		{
			// This runs only when loading took under 0.5 s: the bar refills from 0 to 1 at speed
			// 2, which takes about half a second before activation.
			float lerpTime = 0f;
			float lerpSpeed = 2f;

			while (lerpTime < 1f)
			{
				lerpTime += (Time.deltaTime * lerpSpeed);
				if (lerpTime > 1f) { lerpTime = 1f; }

				m_barManager.localScale = new Vector3(lerpTime, 1f, 1f);

				// The percent format multiplies by 100, so 0.5 shows as 50%.
				m_barText.text = strLoading + "... " + lerpTime.ToString("0.%");
				yield return new WaitForEndOfFrame();
			}

		}

		// Next scene
		m_ao.allowSceneActivation = true;

	}

	private void Log(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.Log(prefix + " :: " + message); }
	private void Warning(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogWarning(prefix + " :: " + message); }
	private void Error(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogError(prefix + " :: " + message); }
}
