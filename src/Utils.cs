/*
 * Holds the game's settings and save data on the persistent _data object. Awake reads every value
 * from PlayerPrefs, falling back to defaults, and reads the per-level tips from the tip text
 * resource. Update adds scaled frame time to the play time. saveData writes every value back and
 * flushes it. Other scripts reach it through the static m_instance set in Awake, and changes stay
 * in memory until saveData runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 一关的提示
/// </summary>
public class tipText
{
    public string m_tip1;
}

/// <summary>
/// 全局数据及存档，挂在_data上
/// </summary>
public class Utils : MonoBehaviour
{
    public static Utils m_instance;

    public channelID m_channelid = channelID.normal;
    public CUR_VERSION m_version = CUR_VERSION.V_2;
    public bool m_xuyanState = false;
    public bool m_useMainMusic = false;
    public bool m_rePlayTeach = false;
    public int m_cruPlayLevel = 0;
    public int m_curLevelPage = 0;
    public List<tipText> m_tipTextData = new List<tipText>();

    //设置
    public int m_curLanguageId;
    public bool m_musicEnabled;
    public bool m_soundEnabled;
    public float m_musicVolume;
    public float m_soundVolume;

    //存档
    public int m_lastPlayLevel;
    public int m_saveMaxLevel;
    public bool m_saveFinishLevel_7;
    public bool[] m_saveCinmaState;
    public int m_save_hpData;
    public int m_save_torchPropData;
    public float m_save_playTime;
    public bool[] m_save_PlayTimeReward;
    public int m_save_curGetRewardId;
    public bool m_save_buyTip;
    public bool m_save_buyNewUserReward;
    public bool m_save_playLevelTeach;

    void Awake()
    {
        m_instance = this;
        // Without this, each scene load would destroy _data and the state it holds.
        DontDestroyOnLoad(gameObject);

        m_curLanguageId = PlayerPrefs.GetInt("curLanguageId", 0);
        m_musicEnabled = PlayerPrefs.GetInt("musicEnabled", 1) == 1;
        m_soundEnabled = PlayerPrefs.GetInt("soundEnabled", 1) == 1;
        m_musicVolume = PlayerPrefs.GetFloat("musicVolume", 1f);
        m_soundVolume = PlayerPrefs.GetFloat("soundVolume", 1f);

        // A default applies when a key was never saved, such as -1 here and 5 for hpData.
        m_lastPlayLevel = PlayerPrefs.GetInt("lastPlayLevel", -1);
        m_saveMaxLevel = PlayerPrefs.GetInt("saveMaxLevel", 0);
        m_saveFinishLevel_7 = PlayerPrefs.GetInt("saveFinishLevel_7", 0) == 1;
        m_saveCinmaState = loadBools("saveCinmaState", 3);
        m_save_hpData = PlayerPrefs.GetInt("hpData", 5);
        m_save_torchPropData = PlayerPrefs.GetInt("torchPropData", 0);
        m_save_playTime = PlayerPrefs.GetFloat("playTime", 0f);
        m_save_PlayTimeReward = loadBools("playTimeReward", 5);
        m_save_curGetRewardId = PlayerPrefs.GetInt("curGetRewardId", 0);
        m_save_buyTip = PlayerPrefs.GetInt("buyTip", 0) == 1;
        m_save_buyNewUserReward = PlayerPrefs.GetInt("buyNewUserReward", 0) == 1;
        m_save_playLevelTeach = PlayerPrefs.GetInt("playLevelTeach", 0) == 1;

        //每行一关的提示
        foreach (string line in Resources.Load<TextAsset>("tip").text.Split('\n'))
        {
            tipText tip = new tipText();
            tip.m_tip1 = line.Trim();
            m_tipTextData.Add(tip);
        }
    }

    void Update()
    {
        // Time.deltaTime is scaled, so play time stops while timeScale is 0; it reaches
        // PlayerPrefs only through saveData.
        m_save_playTime += Time.deltaTime;
    }

    public void saveData()
    {
        PlayerPrefs.SetInt("curLanguageId", m_curLanguageId);
        PlayerPrefs.SetInt("musicEnabled", m_musicEnabled ? 1 : 0);
        PlayerPrefs.SetInt("soundEnabled", m_soundEnabled ? 1 : 0);
        PlayerPrefs.SetFloat("musicVolume", m_musicVolume);
        PlayerPrefs.SetFloat("soundVolume", m_soundVolume);

        PlayerPrefs.SetInt("lastPlayLevel", m_lastPlayLevel);
        PlayerPrefs.SetInt("saveMaxLevel", m_saveMaxLevel);
        PlayerPrefs.SetInt("saveFinishLevel_7", m_saveFinishLevel_7 ? 1 : 0);
        saveBools("saveCinmaState", m_saveCinmaState);
        PlayerPrefs.SetInt("hpData", m_save_hpData);
        PlayerPrefs.SetInt("torchPropData", m_save_torchPropData);
        PlayerPrefs.SetFloat("playTime", m_save_playTime);
        saveBools("playTimeReward", m_save_PlayTimeReward);
        PlayerPrefs.SetInt("curGetRewardId", m_save_curGetRewardId);
        PlayerPrefs.SetInt("buyTip", m_save_buyTip ? 1 : 0);
        PlayerPrefs.SetInt("buyNewUserReward", m_save_buyNewUserReward ? 1 : 0);
        PlayerPrefs.SetInt("playLevelTeach", m_save_playLevelTeach ? 1 : 0);
        // Save writes to disk now rather than at application quit.
        PlayerPrefs.Save();
    }

    private bool[] loadBools(string key, int length)
    {
        // One character per flag, defaulting to all '0': "101" with length 3 gives true, false,
        // true. A saved string shorter than length throws.
        string saved = PlayerPrefs.GetString(key, new string('0', length));
        bool[] values = new bool[length];
        for (int i = 0; i < length; i++)
            values[i] = saved[i] == '1';
        return values;
    }

    private void saveBools(string key, bool[] values)
    {
        // Writes the inverse of loadBools, one '1' or '0' per flag, so an array saved here reloads
        // unchanged at the same length.
        string saved = "";
        for (int i = 0; i < values.Length; i++)
            saved += values[i] ? "1" : "0";
        PlayerPrefs.SetString(key, saved);
    }

    public GameObject load(string path)
    {
        return Resources.Load<GameObject>(path);
    }

    public void LoadLevelAsync(string name)
    {
        Application.LoadLevelAsync(name);
    }

    public void clear(Transform parent)
    {
        // Removes each child of parent along with its subtree, leaving parent itself in place.
        foreach (Transform child in parent)
            Destroy(child.gameObject);
    }

    /// <summary>
    /// 播放剧情，33为选关教学，只在第一次进入时播放
    /// </summary>
    public void loadCinema(int id)
    {
        Instantiate(load("cinema/" + id));
        // Watching cinema 33 is saved at once, so it stays marked across restarts; other ids
        // change no save data.
        if (id == 33)
        {
            m_save_playLevelTeach = true;
            saveData();
        }
    }
}
