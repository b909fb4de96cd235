/*
 * Runs one level scene. Start sets the static m_instance, counts active objects tagged hj as unlit
 * torches and calls Iap.initData. Both public methods reload the game scene; continuing first
 * advances the current and last-played level and raises saveMaxLevel once it is reached.
 */
using UnityEngine;

/// <summary>
/// 游戏场景
/// </summary>
public class game : MonoBehaviour
{
    public static game m_instance;
    public bool m_pause = false;
    //未点燃的火炬数
    public int m_hjCount;

    void Start()
    {
        m_instance = this;
        m_hjCount = GameObject.FindGameObjectsWithTag("hj").Length;
        Iap.m_instance.initData();
    }

    /// <summary>
    /// 看完视频广告，重玩本关
    /// </summary>
    public void showadsReplay()
    {
        Utils.m_instance.LoadLevelAsync("game");
    }

    /// <summary>
    /// 继续下一关
    /// </summary>
    public void gameWinContinue()
    {
        Utils.m_instance.m_cruPlayLevel++;
        Utils.m_instance.m_lastPlayLevel++;
        if (Utils.m_instance.m_cruPlayLevel >= Utils.m_instance.m_saveMaxLevel)
            Utils.m_instance.m_saveMaxLevel = Utils.m_instance.m_cruPlayLevel;
        Utils.m_instance.LoadLevelAsync("game");
    }
}
