/*
 * Plays background music in every game state except MENU, and fades its volume on request. Each
 * frame outside the menu, Update starts a randomly chosen clip whenever the AudioSource has
 * stopped, so clips follow one another and may repeat. UpdateAudio replaces any running fade with
 * a new one and tracks it in m_coroutineVolume, so only one fade drives the volume at a time.
 */
using UnityEngine;
using System.Collections;

public class AmbientGame : MonoBehaviour
{
    //Variables
    [Space(10)]
    [SerializeField]
    private AudioClip[] m_clipList;
    private AudioSource m_audio;
    private GameManager m_game;
    private Coroutine m_coroutineVolume;

    //Funciones
    public void UpdateAudio (float finalVolume)
    {
        // A fade that is already running is stopped first, so two coroutines never write the
        // volume in the same frame.
        if(m_coroutineVolume != null )
        {
            StopCoroutine (m_coroutineVolume); 
        }

        m_coroutineVolume = StartCoroutine (UpdatingAudioVolume(finalVolume));
    }

    //Awake
    private void Awake ()
    {
        m_audio = GetComponent<AudioSource> ();
        m_game = FindObjectOfType<GameManager> ();
        m_coroutineVolume = null;
    }
    private void Update ()
    {
        if(m_game.CurrentState != GameManager.eState.MENU && !m_audio.isPlaying)
        {
            LaunchAudio();
        }
    }

    //Functions
    private void LaunchAudio()
    {
        // Integer Random.Range excludes the upper bound, so index runs from 0 to Length - 1.
        int index = Random.Range(0, m_clipList.Length);
        m_audio.clip = m_clipList[index];
        m_audio.Play();
    }

    //IEnumerators
    private IEnumerator UpdatingAudioVolume(float finalVolume, float maxTime = 0.25f)
    {
        float startVolume = m_audio.volume;
        float lerpTime = 0;
        // With the default 0.25 s, lerpSpeed is 4. At 60 fps lerpTime grows by about 0.067 a frame
        // and reaches 1 after about 15 frames.
        float lerpSpeed = 1 / maxTime;

        while(lerpTime < 1)
        {
            lerpTime += Time.deltaTime * lerpSpeed;
            // Clamping makes the last step land exactly on finalVolume.
            if(lerpTime > 1)
            {
                lerpTime = 1;
            }

            m_audio.volume = Mathf.Lerp (startVolume, finalVolume, lerpTime);

            yield return new WaitForEndOfFrame();
        }

        m_coroutineVolume = null;
    }

    //Log
    private void Log(object message)
    {
        string className = "PR - " + this.GetType().Name.Split(' ')[0];
        Debug.Log (className + " :: " + message);
    }
    private void Warning(object message)
    {
        string className = "PR - " + this.GetType().Name.Split(' ')[0];
        Debug.LogWarning (className + " :: " + message);
    }
    private void Error(object message)
    {
        string className = "PR - " + this.GetType().Name.Split(' ')[0];
        Debug.LogError (className + " :: " + message);
    }
}
