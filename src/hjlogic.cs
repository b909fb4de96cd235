/*
 * Marks one torch lit and takes one from game's count of unlit torches.
 */
using UnityEngine;

/// <summary>
/// 火炬
/// </summary>
public class hjlogic : MonoBehaviour
{
    public bool islit = false;

    public void lit()
    {
        islit = true;
        game.m_instance.m_hjCount--;
    }
}
