/*
 * Keeps the listener volume, a slider and a translated label in step, and saves the volume in
 * PlayerPrefs. Awake restores the saved value, or 1 if none is stored. The slider calls
 * ChangeVolume to apply new values. Update reapplies the current value when the language changes,
 * so the label is rebuilt in that language.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeController : MonoBehaviour
{
    [Space(10)]
    [SerializeField] private LanguageManager m_langManager = null;
    [SerializeField] private Slider m_sliderVolume = null;
    [SerializeField] private Text m_textVolume = null;



    private float m_volume;

    private SystemLanguage m_oldLanguage;



    public void ChangeVolume()
    {
        UpdateVolume(m_sliderVolume.value);
    }
    
    


    private void Awake()
    {
        UpdateVolume(PlayerPrefs.GetFloat("ListenerVolume", 1.0f));
    }

    private void Update()
    {
        // Comparing with the last language seen makes the label rebuild once per change rather
        // than every frame.
        if (m_oldLanguage != m_langManager.CurrentLanguage)
        {
            UpdateVolume(m_volume);
            m_oldLanguage = m_langManager.CurrentLanguage;
        }
    }

    private void UpdateVolume(float newVolume)
    {
        m_volume = newVolume;
        AudioListener.volume = m_volume;
        PlayerPrefs.SetFloat("ListenerVolume", m_volume);



        m_sliderVolume.value = m_volume;
        string langVolume = m_langManager.GetFromCode("listenerVolume");
        // A volume of 0.5 shows the translated text, two spaces, then "50%"; the "0." format
        // rounds to a whole number.
        m_textVolume.text = langVolume + "  " + (m_volume * 100).ToString("0.") + "%";
    }
    



    private void Log(object message)
    {
        string logID = ("PR - " + this.GetType().Name.Split(' ')[0]);
        Debug.Log(logID + " :: " + message);
    }

    private void Warning(object message)
    {
        string logID = ("PR - " + this.GetType().Name.Split(' ')[0]);
        Debug.LogWarning(logID + " :: " + message);
    }

    private void Error(object message)
    {
        string logID = ("PR - " + this.GetType().Name.Split(' ')[0]);
        Debug.LogError(logID + " :: " + message);
    }

}
