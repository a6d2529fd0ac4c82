/*
 * Owns a fixed pool of 64 bullets for one soldier and fires them on a timer. Awake detects whether
 * it belongs to a player or an enemy and builds the pool, creating each bullet inactive.
 * Shoot(true) starts a loop that waits 0.5 s of PLAYING time and then activates the first inactive
 * bullet. Update advances only active bullets, and only during PLAYING. Bullets deactivate
 * themselves on a hit and so return to the pool; if all 64 are still flying, a tick fires nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//Bullet Pool = Pool de Bala
public class FireController : MonoBehaviour
{
    //Variables
    [Space(10)]
    [SerializeField]
    private GameObject m_bulletPrefab;
    private GameManager m_game;
    private ColorManager m_color;
    private bool m_active;
    private List<BulletManager> m_bullets;
    private eType m_type;

    //Define
    public enum eType
    {
        PLAYER,
        ENEMY
    }

    //DEFINE
    private readonly int MAX_BULLET_NUMBER = 64;

    //Get Variables
    public Color GetBaseColor
    {
        get { return m_color.GetBaseColor;}
    }
    public eType GetSoldierType
    {
        get {return m_type;}
    }

    //Funciones
    public void Shoot(bool active)
    {
        // Coroutines cannot start on an inactive object, so the call is ignored there and m_active
        // stays unchanged.
        if(!isActiveAndEnabled)
        {
            return;
        }

        m_active = active;

        // Stopping every coroutine first, including a running wait, keeps repeated Shoot(true)
        // calls from stacking loops, and Shoot(false) ends firing at once.
        StopAllCoroutines ();
        if(m_active)
        {
            StartCoroutine (Shooting());
        }

    }

    //Awake
    private void Awake ()
    {
        m_game = FindObjectOfType<GameManager>();
        m_color = GetComponentInParent<ColorManager>();

        //Miramos si es player
        PlayerController player = GetComponentInParent<PlayerController>();
        // A PlayerController above takes precedence over an EnemyController; with neither, m_type
        // keeps its default, PLAYER.
        if(player != null)
        {
            m_type = eType.PLAYER;
        }
        else
        {
            //Miramos si es de enemigo
            EnemyController enemy = GetComponentInParent<EnemyController>();
            if(enemy != null)
            {
                m_type = eType.ENEMY;
            }
        }

        //Creamos los balazos
        m_bullets = new List<BulletManager>();
        for(int i = 0; i < MAX_BULLET_NUMBER; i++)
        {
            m_bullets.Add(CreateBullet());
        }
    }
    private void Update ()
    {
        if(m_game.CurrentState != GameManager.eState.PLAYING)
        {
            return;
        }

        for(int i = 0; i < m_bullets.Count; i++)
        {
            if(m_bullets[i].GetBulletActive)
            {
                m_bullets[i].UpdateMovement();
            }
        }
    }

    //Funciones
    private BulletManager CreateBullet()
    {
        GameObject obj = Instantiate(m_bulletPrefab) as GameObject;
        // Rotation is set only here, so each bullet flies along the fire point's forward as it was
        // when the pool was built.
        obj.transform.rotation = transform.rotation;
        obj.transform.position = transform.position;

        BulletManager bullet = obj.GetComponent<BulletManager>();
        bullet.SetFire = this;
        bullet.SetBulletActive(false);

        return bullet;
    }
    private void CreateShooting()
    {
        bool active = false;
        // The scan stops at the first free bullet, so at most one bullet fires per tick.
        for(int i = 0; i < m_bullets.Count && !active; i++)
        {
            if(!m_bullets[i].GetBulletActive)
            {
                m_bullets[i].SetBulletActive (true);
                active = true;
            }
        }
    }

    //Corrutines
    private IEnumerator Shooting()
    {
        while(m_active)
        {
            // Waiting through a nested coroutine lets StopAllCoroutines cancel the wait along with
            // the loop.
            yield return StartCoroutine(WaitForCustomSeconds(0.5f));
            if(m_game.CurrentState == GameManager.eState.PLAYING)
            {
                CreateShooting ();
            }
        }
    }
    /// <summary>
    /// Counts only time spent in PLAYING, in scaled time. oldTime advances on every frame, so frames
    /// outside PLAYING add nothing when play resumes.
    /// </summary>
    private IEnumerator WaitForCustomSeconds(float waitTime)
    {
        float waitedTime = 0;
        float oldTime = Time.time;

        while(waitedTime < waitTime)
        {
            yield return new WaitForEndOfFrame();

            //Modificamos el tiempo en funcion del juego, ponemos de condicion que no pueda ser en pausa para no confundir con el timeScale
            if(m_game.CurrentState == GameManager.eState.PLAYING)
            {
                waitedTime += Time.time - oldTime;
            }
            oldTime = Time.time;
        }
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
