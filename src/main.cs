/*
 * A menu script that stores its instance in Start and activates its btn_continue child when
 * VshowContinue is called.
 */
using UnityEngine;

/// <summary>
/// 主菜单
/// </summary>
public class main : MonoBehaviour
{
    public static main m_instance;

    void Start()
    {
        m_instance = this;
    }

    public void VshowContinue()
    {
        transform.FindChild("btn_continue").gameObject.SetActive(true);
    }
}
