/*
 * Gives the _data object two AudioSources in Awake, one for music and one for effects. PlayMusic
 * swaps in the clip from Resources music/<id> and restarts it, while PlaySound fires sound/<id> as
 * a one-shot so effects can overlap. Both read the enabled flags and volumes from
 * Utils.m_instance, so Utils must be awake first.
 */
using UnityEngine;

/// <summary>
/// 音乐音效，挂在_data上
/// </summary>
public class audionlogic : MonoBehaviour
{
    public static audionlogic m_instance;
    public AudioSource m_audio_music;
    private AudioSource m_audio_sound;

    void Awake()
    {
        m_instance = this;
        m_audio_music = gameObject.AddComponent<AudioSource>();
        m_audio_sound = gameObject.AddComponent<AudioSource>();
    }

    public void PlayMusic(int id)
    {
        // With music turned off, the current track keeps playing.
        if (!Utils.m_instance.m_musicEnabled)
            return;
        m_audio_music.clip = Resources.Load<AudioClip>("music/" + id);
        m_audio_music.volume = Utils.m_instance.m_musicVolume;
        m_audio_music.Play();
    }

    public void StopMusic()
    {
        m_audio_music.Stop();
    }

    public void PlaySound(int id)
    {
        if (Utils.m_instance.m_soundEnabled)
            m_audio_sound.PlayOneShot(Resources.Load<AudioClip>("sound/" + id), Utils.m_instance.m_soundVolume);
    }

    public void PlaySoundKeyPress()
    {
        PlaySound(0);
    }

    public void changeMusicVolume(float v)
    {
        m_audio_music.volume = v;
    }

    public void changeSoundVolume(float v)
    {
        m_audio_sound.volume = v;
    }
}
