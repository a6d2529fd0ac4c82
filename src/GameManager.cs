/*
 * Runs one timed match as a state machine: LOADING, then PLAYING and PAUSED toggled by Escape,
 * then FINISHED. Awake sets LOADING with a black screen, and Start launches LoadingMatch, which
 * waits for the loading animation, fades the screen in and switches to PLAYING. Update advances
 * the timer and ends the match on timeout or when either side's color count reaches the world's
 * max row number. Entering PLAYING or PAUSED fades Time.timeScale through a coroutine held in one
 * field. Entering FINISHED compares the two counts to pick the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	[SerializeField, Space(10)]
	private Renderer m_fadeScreen = null;
	[SerializeField]
	private Animator m_fadeText = null;
	[Space(10)]
	public TextScore m_playerScore = null;
	public TextScore m_enemyScore = null;
	[SerializeField, Space(10)]
	private TextFinished m_textFinished = null;
	private PlayerController m_player = null;
	private EnemyController m_enemy = null;
	private WorldManager m_world = null;
	private AmbientGame m_ambientGame = null;
	private eState m_state = eState.LOADING;
	private float m_gameTimer = 0f;
	private eFinalResult m_result = eFinalResult.TIE;
	private Coroutine m_coroutineDeltaTime = null;

	public readonly float MAX_GAME_TIME = 30f;
	private readonly float VOLUME_AMBIENT_PLAYING = 0.2f;
	private readonly float VOLUME_AMBIENT_PAUSED = 0.1f;
	private readonly float VOLUME_AMBIENT_FINISHED = 0.4f;

	public delegate void ChangedStated(eState newState);

	public event ChangedStated OnChangedState;
	public eState CurrentState => m_state;
	public float CurrentGameTime => m_gameTimer;
	public eFinalResult FinalResult => m_result;

	/// <summary>
	/// Runs the old state's exit, assigns the new state, notifies listeners, then runs the new
	/// state's enter. Any exception from a listener is swallowed, including the
	/// NullReferenceException from invoking the event with no subscribers, so the enter step still
	/// runs. Changing to the current state reruns its exit and enter.
	/// </summary>
	public void ChangeStateTo(eState newState)
	{
		switch (m_state)
		{
			case eState.LOADING:
			default:
				ExitLoading();
				break;
			case eState.PLAYING:
				ExitPlaying();
				break;
			case eState.PAUSED:
				ExitPaused();
				break;
			case eState.FINISHED:
				ExitFinished();
				break;
		}

		m_state = newState;

		try
		{
			OnChangedState(m_state);
		}
		catch (System.Exception)
		{
		}

		switch (m_state)
		{
			case eState.LOADING:
			default:
				EnterLoading();
				break;
			case eState.PLAYING:
				EnterPlaying();
				break;
			case eState.PAUSED:
				EnterPaused();
				break;
			case eState.FINISHED:
				EnterFinished();
				break;
		}
	}

	void Awake()
	{
		Application.stackTraceLogType = StackTraceLogType.None;
		PlayerPrefs.SetString("NextScene", "menu");

		m_player = FindObjectOfType<PlayerController>();
		m_enemy = FindObjectOfType<EnemyController>();
		m_world = FindObjectOfType<WorldManager>();
		m_ambientGame = FindObjectOfType<AmbientGame>();

		// Assigned directly rather than through ChangeStateTo, so no exit runs and no event fires
		// for the initial state.
		m_state = eState.LOADING;
		EnterLoading();
	}

	void Start()
	{
		StartCoroutine(LoadingMatch());
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (m_state == eState.PLAYING)
			{
				ChangeStateTo(eState.PAUSED);
			}
			else if (m_state == eState.PAUSED)
			{
				ChangeStateTo(eState.PLAYING);
			}
			else if (m_state == eState.FINISHED)
			{
				PlayerPrefs.SetString("NextScene", "menu");
				SceneManager.LoadScene("load");
			}
		}

		if (m_state == eState.PLAYING)
		{
			// Uses scaled time, so while timeScale fades (for example at 0.1) the timer gains only
			// a tenth of real time.
			m_gameTimer += Time.deltaTime;

			if (m_gameTimer > MAX_GAME_TIME)
			{
				ChangeStateTo(eState.FINISHED);
			}
			else
			{
				int playerNumber = m_world.GetColorNumber(m_player.GetBaseColor);
				int enemyNumber = m_world.GetColorNumber(m_enemy.GetBaseColor);
				// Ends the match early once either side's count equals the max row number.
				if (playerNumber == m_world.GetMaxRowNumber || enemyNumber == m_world.GetMaxRowNumber)
				{
					ChangeStateTo(eState.FINISHED);
				}
			}
		}
	}

	void OnDestroy()
	{
		// Time.timeScale is global and survives scene loads, so it is reset here in case a pause
		// left it at 0.1.
		Time.timeScale = 1f;
	}

	void EnterLoading()
	{
		m_fadeScreen.material.SetFloat("_MainAlpha", 1f);
	}
	void ExitLoading()
	{
		// Leaving LOADING (or MENU, which shares the default case) restarts the match timer.
		m_gameTimer = 0f;
	}

	void EnterPlaying()
	{
		m_fadeScreen.material.SetFloat("_MainAlpha", 0f);
		m_ambientGame.UpdateAudio(VOLUME_AMBIENT_PLAYING);

		// Stops any running fade so two coroutines never write timeScale at once; the new fade
		// always starts from 0.1, so unpausing mid-fade at 0.5 jumps to 0.1 first.
		if (m_coroutineDeltaTime != null)
		{
			StopCoroutine(m_coroutineDeltaTime);
		}
		m_coroutineDeltaTime = StartCoroutine(FadeTimeScale(0.1f, 1f, 1f));
	}
	void ExitPlaying()
	{
	}

	void EnterPaused()
	{
		m_fadeScreen.material.SetFloat("_MainAlpha", 0.75f);
		m_ambientGame.UpdateAudio(VOLUME_AMBIENT_PAUSED);

		if (m_coroutineDeltaTime != null)
		{
			StopCoroutine(m_coroutineDeltaTime);
		}
		m_coroutineDeltaTime = StartCoroutine(FadeTimeScale(1f, 0.1f, 1f));
	}
	void ExitPaused()
	{
	}

	void EnterFinished()
	{
		m_fadeScreen.material.SetFloat("_MainAlpha", 0.75f);
		m_ambientGame.UpdateAudio(VOLUME_AMBIENT_FINISHED);

		int playerNumber = m_world.GetColorNumber(m_player.GetBaseColor);
		int enemyNumber = m_world.GetColorNumber(m_enemy.GetBaseColor);
		// Equal counts give a tie; otherwise the higher count wins.
		if (playerNumber == enemyNumber)
		{
			m_result = eFinalResult.TIE;
		}
		else if (playerNumber > enemyNumber)
		{
			m_result = eFinalResult.PLAYER;
		}
		else
		{
			m_result = eFinalResult.ENEMY;
		}

		m_textFinished.UpdateText(m_result, playerNumber, enemyNumber);
	}
	void ExitFinished()
	{
	}

	/// <summary>
	/// Measures elapsed time with realtimeSinceStartup because deltaTime shrinks with the timeScale
	/// being changed. With maxTime 1, lerpSpeed is 1, so the value reaches finalValue after about
	/// one real second; the field is cleared when the fade completes.
	/// </summary>
	IEnumerator FadeTimeScale(float startValue, float finalValue, float maxTime = 1f)
	{
		// changing time scale speed
		float lerpTime = 0f;
		float lerpSpeed = 1f / maxTime;
		float oldTime = Time.realtimeSinceStartup;
		while (lerpTime < 1f)
		{
			lerpTime += (Time.realtimeSinceStartup - oldTime) * lerpSpeed;
			oldTime = Time.realtimeSinceStartup;
			if (lerpTime > 1f)
			{
				lerpTime = 1f;
			}

			Time.timeScale = Mathf.Lerp(startValue, finalValue, lerpTime);

			yield return new WaitForEndOfFrame();
		}

		m_coroutineDeltaTime = null;
	}

	IEnumerator LoadingMatch()
	{
		// wait for player object to be set
		yield return new WaitForEndOfFrame();

		// display loading text
		m_fadeText.SetBool("loading", true);

		// await start
		while (!m_fadeText.GetCurrentAnimatorStateInfo(0).IsName("LOADING"))
		{
			yield return new WaitForEndOfFrame();
		}

		// hide loading text
		m_fadeText.SetBool("loading", false);

		// await end
		while (m_fadeText.GetCurrentAnimatorStateInfo(0).IsName("LOADING"))
		{
			yield return new WaitForEndOfFrame();
		}

		// fade out the screen
		float lerpTime = 0f;
		// At speed 5 the screen fades from alpha 1 to 0 in about 0.2 seconds of scaled time.
		float lerpSpeed = 5f;

		while (lerpTime < 1f)
		{
			yield return new WaitForEndOfFrame();

			lerpTime += Time.deltaTime * lerpSpeed;
			if (lerpTime > 1f)
			{
				lerpTime = 1f;
			}

			m_fadeScreen.material.SetFloat("_MainAlpha", Mathf.Lerp(1f, 0f, lerpTime));
		}

		// start playing
		ChangeStateTo(eState.PLAYING);
	}

	private void Log(object message)
	{
		// Prefixes messages with the type name, keeping only the text before the first space.
		string className = "PR - " + GetType().Name.Split(' ')[0];
		Debug.Log(className + " :: " + message);
	}

	private void Warning(object message)
	{
		string className = "PR - " + GetType().Name.Split(' ')[0];
		Debug.LogWarning(className + " :: " + message);
	}

	private void Error(object message)
	{
		string className = "PR - " + GetType().Name.Split(' ')[0];
		Debug.LogError(className + " :: " + message);
	}

	/// <summary>
	/// MENU has no case of its own, so ChangeStateTo treats it as LOADING through the default
	/// branch.
	/// </summary>
	public enum eState
	{
		LOADING,
		PLAYING,
		PAUSED,
		FINISHED,
		MENU
	}

	public enum eFinalResult
	{
		TIE,
		PLAYER,
		ENEMY
	}
}
