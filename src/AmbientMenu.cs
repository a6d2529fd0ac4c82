/*
 * Keeps menu music going: Awake caches the AudioSource on this object, Start plays a random clip
 * from m_clipList, and Update starts another clip whenever playback stops.
 */
using UnityEngine;

public class AmbientMenu : MonoBehaviour
{
	[SerializeField] [Space(10)] private AudioClip[] m_clipList = null;
	private AudioSource m_audio;

	// ------[ Unity Call ]-------
	void Awake()
	{ m_audio = GetComponent<AudioSource>(); }

	void Start()
	{ LaunchAudio(); }

	void Update()
	{
		if (!m_audio.isPlaying)
		{ LaunchAudio(); }

	}

	// ======[ Private ]======
	private void LaunchAudio()
	{
		// The int overload of Random.Range excludes its upper bound, so with three clips _pos is
		// 0, 1 or 2, and the same clip can play twice in a row.
		int _pos = Random.Range(0, m_clipList.Length);
		m_audio.clip = m_clipList[_pos];
		m_audio.Play();
	}

	private void Log(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.Log(prefix + " :: " + message); }
	private void Warning(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogWarning(prefix + " :: " + message); }
	private void Error(object message)
	{ string prefix = "PR - " + this.GetType().Name.Split(' ')[0]; Debug.LogError(prefix + " :: " + message); }
}
