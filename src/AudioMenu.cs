/*
 * Plays short UI sounds through the AudioSource found in Awake, either a button click or an error
 * cue, each replacing what this source is playing; IsPlaying lets callers check that source.
 */
using UnityEngine;

public class AudioMenu : MonoBehaviour
{
	[SerializeField] [Space(10)] private AudioClip m_clipButton = null;
	[SerializeField] private AudioClip m_clipError = null;
	private AudioSource m_audio;

	// ------[ Setter/Getter ]-------
	public bool IsPlaying
	{
		get { return m_audio.isPlaying; }
	}

	// ======[ Public ]======
	public void OnButtonPressed()
	{
		m_audio.clip = m_clipButton;
		// A sound that is still playing is stopped before Play, so each press starts the chosen
		// clip from its beginning.
		if (m_audio.isPlaying)
		{ m_audio.Stop(); }
		m_audio.Play();
	}

	public void OnButtonError()
	{
		m_audio.clip = m_clipError;
		if (m_audio.isPlaying)
		{ m_audio.Stop(); }
		m_audio.Play();
	}

	// ------[ Unity Call ]-------
	void Awake()
	{ m_audio = GetComponent<AudioSource>(); }

	private void Log(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.Log(prefix + " :: " + message); }
	private void Warning(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogWarning(prefix + " :: " + message); }
	private void Error(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogError(prefix + " :: " + message); }
}
