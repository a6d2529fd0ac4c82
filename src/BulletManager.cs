/*
 * A pooled projectile that sits at its FireController, is moved forward by that controller each
 * frame, and on touching any trigger scores rows, plays sound and particles and switches itself
 * off. SetBulletActive both arms and disarms it, and always snaps it back to the fire point with
 * the fire's current color. Its components and its own explosion particle object are fetched or
 * created lazily on the first call, so SetFire must be assigned before then. Hitting something
 * that is not part of a row plays the bad sound and scores nothing.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour
{
    [Space(10)]
    [SerializeField]
    private GameObject m_prefabFX;
    [SerializeField]
    private AudioClip m_audioExplosionGood;
    [SerializeField]
    private AudioClip m_audioExplosionBad;

    //Variables
    private Renderer m_renderer;
    private Collider m_collider;
    private FireController m_fire;
    private ColorManager m_color;
    private GameManager m_game;
    private ParticleSystem m_explosionFX;
    private AudioSource m_audio;
    private bool m_active;
    /// <summary>
    /// Units per second along forward; at 60 fps a bullet moves about 0.13 units a frame.
    /// </summary>
    private float m_moveSpeed = 8f;

    //Get Variables
    public bool GetBulletActive
    {
        get {return m_active;}
    }

    //Set Variables
    public FireController SetFire
    {
        set {m_fire = value;}
    }

    //Funciones
    public void SetBulletActive(bool active)
    {
        m_active = active;

        if (m_renderer == null)
        {
            m_renderer = GetComponent<Renderer>();
        }

        if (m_collider == null)
        {
            m_collider = GetComponent<Collider>();
        }

        if (m_color == null)
        {
            m_color = GetComponent<ColorManager>();
        }

        if(m_game == null)
        {
            m_game = FindObjectOfType<GameManager> ();
        }

        // Each bullet creates its own explosion object once, from m_prefabFX, and keeps it stopped
        // until a hit.
        if(m_explosionFX == null)
        {
            GameObject obj = Instantiate(m_prefabFX) as GameObject;
            m_explosionFX = obj.GetComponent<ParticleSystem>();
            m_explosionFX.Stop();
        }

        if(m_audio == null)
        {
            m_audio = GetComponent<AudioSource>();
        }

        m_renderer.enabled = m_active;
        m_collider.enabled = m_active;
        // The bullet is repositioned even when it is deactivated, so an idle bullet waits just in
        // front of its fire point.
        transform.position = m_fire.transform.position + m_fire.transform.forward * 0.1f;
        UpdateColor (m_fire.GetBaseColor);
    }
    public void UpdateMovement()
    {
        Vector3 distance = transform.forward * m_moveSpeed * Time.deltaTime;
        transform.position = transform.position + distance;
    }
    public void UpdateColor(Color newColor)
    {
        if(m_color == null)
        {
            m_color = GetComponent<ColorManager>();
        }
        m_color.SetCurrentType(ColorManager.eType.BULLET, newColor);

        if(m_renderer == null)
        {
            m_renderer = GetComponent<Renderer>();
        }
        // The shader gets the lightened bullet tint from ColorManager, not the raw base color.
        m_renderer.material.SetColor("_MainColor", m_color.GetCurrentColor);
    }

    private void OnTriggerEnter(Collider other)
    {
        RowManager row = other.GetComponentInParent<RowManager>();
        if(row == null)
        {
            ActiveAudioExplosion(m_audioExplosionBad);
        }
        else
        {
            RowManager.eType rowType = row.GetCurrentType;

            // Example: a player bullet that hits an enemy row gives the player +1 and the enemy
            // -1, and the row turns PLAYER. Hitting a neutral row gives only the +1. Hitting the
            // player's own row changes no score and plays no sound.
            if(m_fire.GetSoldierType == FireController.eType.PLAYER)
            {
                if(rowType != RowManager.eType.PLAYER)
                {
                    ActiveAudioExplosion(m_audioExplosionGood);
                    m_game.m_playerScore.ChangeScore(1, m_color.GetBaseColor);
                    if(rowType == RowManager.eType.ENEMY)
                    {
                        m_game.m_enemyScore.ChangeScore(-1, 
                            Color.clear);
                    }
                }

                row.UpdateType(RowManager.eType.PLAYER);
            }
            else if(m_fire.GetSoldierType == FireController.eType.ENEMY)
            {
                if(rowType != RowManager.eType.ENEMY)
                {
                    ActiveAudioExplosion(m_audioExplosionGood);
                    m_game.m_enemyScore.ChangeScore(1, m_color.GetBaseColor);
                    if(rowType == RowManager.eType.PLAYER)
                    {
                        m_game.m_playerScore.ChangeScore(-1, 
                            Color.clear);
                    }
                }

                row.UpdateType(RowManager.eType.ENEMY);
            }
        }
        // Every trigger hit ends here, so a bullet never survives a collision. Disabling its
        // collider stops further trigger calls.
        ActiveExplosion (true);
        SetBulletActive(false);
    }
    private void ActiveExplosion(bool active)
    {
        // The effect is placed a little behind the bullet, on the side it came from.
        m_explosionFX.transform.position = transform.position - transform.forward * 0.1f;
        m_explosionFX.startColor = m_color.GetBaseColor;

        if(active)
        {
            m_explosionFX.Play ();
        }
        else
        {
            m_explosionFX.Stop ();
        }
    }
    private void ActiveAudioExplosion (AudioClip newClip)
    {
        m_audio.clip = newClip;
        m_audio.Play ();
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
