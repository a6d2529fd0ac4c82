/*
 * Shows the object and sets the "selected" flag of each listed animator, true only at the index
 * equal to the argument; an out-of-range index clears them all.
 */
using UnityEngine;

public class TurretColor : MonoBehaviour
{
    private static readonly string KEY_ANIM_SELECTED = "selected";



    [Space(10)]
    [SerializeField] private Animator[] m_animList = null;




    private MenuManager m_menu = null;




    public void ChangeSelected(int selected)
    {
        gameObject.SetActive(true);


        for (int i = 0; i < m_animList.Length; i++)
        {
            m_animList[i].SetBool(KEY_ANIM_SELECTED, (i == selected));
        }
    }

}
