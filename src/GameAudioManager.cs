/*
 * Plays named sound clips through one persistent manager object and offers three ways to play
 * them: one-shot effects, one-shot background tracks and looping background tracks. Each static
 * entry point loads the clip from Resources under "Audios/" the first time it is asked for, caches
 * it by name, and then plays it on a temporary GameObject with its own AudioSource. Effects and
 * one-shot tracks are destroyed after the clip's length, while looping sources are returned to the
 * caller. The static SoundLock flag and the player's saved sound and music settings decide whether
 * a clip is played or muted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameAudioManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; every static Play method returns without doing
    /// anything while this is null.
    /// </summary>
    public static GameAudioManager instance = null;

    /// <summary>
    /// 是否上锁，锁定状态无法播放音效和背景音乐
    /// </summary>
    public static bool SoundLock = false;

    private static GameObject backGroundMusic = null;

    /// <summary>
    /// Looks up the AudioSource on backGroundMusic on the first read and reuses the cached one
    /// after that; returns null while backGroundMusic is unset.
    /// </summary>
    public static AudioSource BackGroundMusicSource
    {
        get
        {
            if (backGroundMusic && !BackGroundMusicSourceCache)
            {
                BackGroundMusicSourceCache = backGroundMusic.GetComponent<AudioSource>();
            }
            return BackGroundMusicSourceCache;
        }
    }

    private static AudioSource BackGroundMusicSourceCache = null;

    public string musicName = null;

    public static AudioSource bgm = null;

    void Awake()
    {
        instance = this;
        Resources.UnloadUnusedAssets();
        // Keeps the manager, its running coroutines and its clip cache alive across scene loads.
        DontDestroyOnLoad(gameObject);
        // If sound is switched off in the saved player info, the lock is turned on from the start.
        StartBGM(!LocalDataService.GetPlayerInfo().sound);
    }

    /// <summary>
    /// Only sets the lock; no clip starts playing here despite the name.
    /// </summary>
    public void StartBGM(bool locked)
    {
        SoundLock = locked;

    }

    /// <summary>
    /// Cache keyed by the exact name passed in, so each clip is loaded from Resources at most once
    /// per name.
    /// </summary>
    Dictionary<string, AudioClip> loadedAudio = new Dictionary<string, AudioClip>();

    /// <summary>
    /// One-shot effect sources that are still playing, kept so the next effect can silence them.
    /// </summary>
    List<AudioSource> audios = new List<AudioSource>();

    /// <summary>
    /// The checks run in order: manager exists, not locked, name present, sound enabled. A missing
    /// resource returns before anything is cached, so a later call tries to load it again.
    /// </summary>
    public static void PlayAudio(string audioName)
    {
        if (instance == null)
        {
            return;
        }
        if (SoundLock)
        {
            return;
        }
        if (string.IsNullOrEmpty(audioName))
        {
            return;
        }
        if (!UIManager.playerInfo.sound)
        {
            return;
        }
        if (!instance.loadedAudio.ContainsKey(audioName))
        {
            AudioClip ac = Resources.Load<AudioClip>("Audios/" + string.Format("{0}", audioName));
            if (!ac)
            {
                return;
            }
            instance.loadedAudio.Add(audioName, ac);
        }
        instance.PlayAudio(instance.loadedAudio[audioName]);
    }

    public static void PlayBGM(string audioName)
    {
        if (instance == null)
        {
            return;
        }
        if (SoundLock)
        {
            return;
        }
        if (string.IsNullOrEmpty(audioName))
        {
            return;
        }
        if (!UIManager.playerInfo.sound)
        {
            return;
        }
        if (!instance.loadedAudio.ContainsKey(audioName))
        {
            AudioClip ac = Resources.Load<AudioClip>("Audios/" + string.Format("{0}", audioName));
            if (!ac)
            {
                return;
            }
            instance.loadedAudio.Add(audioName, ac);
        }
        instance.PlayBGM(instance.loadedAudio[audioName]);
    }

    /// <summary>
    /// Unlike PlayAudio and PlayBGM, this neither checks SoundLock nor the sound setting; the music
    /// setting only mutes the source. The caller owns the returned source, because nothing here
    /// destroys it.
    /// </summary>
    public static AudioSource PlayLoopBGM(string audioName)
    {
        if (instance == null)
        {
            return null;
        }
        if (string.IsNullOrEmpty(audioName))
        {
            return null;
        }
        if (!instance.loadedAudio.ContainsKey(audioName))
        {
            AudioClip ac = Resources.Load<AudioClip>("Audios/" + string.Format("{0}", audioName));
            if (!ac)
            {
                return null;
            }
            instance.loadedAudio.Add(audioName, ac);
        }
        return instance.PlayLoopBGM(instance.loadedAudio[audioName]);
    }

    void PlayAudio(AudioClip ac)
    {
        StartCoroutine(PlayAudioAndDestroy(ac));
    }

    void PlayBGM(AudioClip ac)
    {
        StartCoroutine(PlayBGMAndDestroy(ac));
    }

    AudioSource PlayLoopBGM(AudioClip ac)
    {
        return PlayLoopBGMAndDestroy(ac);
    }

    void DisabelAudios()
    {
        foreach (AudioSource source in audios)
        {
            source.volume = 0;
        }
    }

    /// <summary>
    /// Earlier effects are set to volume 0 but keep running until their own coroutine removes and
    /// destroys them, so only the newest effect is heard.
    /// </summary>
    IEnumerator PlayAudioAndDestroy(AudioClip ac)
    {
        DisabelAudios();
        GameObject g = new GameObject();
        g.name = g.GetInstanceID().ToString();
        AudioSource aSource = g.AddComponent<AudioSource>();
        aSource.volume = 1;
        aSource.loop = false;
        aSource.clip = ac;
        aSource.playOnAwake = false;
        aSource.Play();
        audios.Add(aSource);
        yield return new WaitForSeconds(ac.length);
        audios.Remove(aSource);
        Destroy(g);
    }

    IEnumerator PlayBGMAndDestroy(AudioClip ac)
    {
        GameObject g = new GameObject();
        g.name = g.GetInstanceID().ToString();
        AudioSource aSource = g.AddComponent<AudioSource>();
        aSource.volume = 1;
        aSource.loop = false;
        aSource.clip = ac;
        aSource.playOnAwake = false;
        aSource.Play();
        // The track keeps playing through a scene change, and it is not added to audios, so new
        // effects do not silence it.
        DontDestroyOnLoad(g);
        yield return new WaitForSeconds(ac.length);
        Destroy(g);
    }

    AudioSource PlayLoopBGMAndDestroy(AudioClip ac)
    {
        GameObject g = new GameObject();
        g.name = g.GetInstanceID().ToString();
        AudioSource aSource = g.AddComponent<AudioSource>();
        // Played at half volume and looped until the caller stops or destroys it.
        aSource.volume = 0.5f;
        aSource.loop = true;
        aSource.clip = ac;
        aSource.playOnAwake = false;
        aSource.mute = !UIManager.playerInfo.music;
        aSource.Play();
        return aSource;

    }

    /// <summary>
    /// Re-reads the saved music setting and mutes or unmutes bgm to match; does nothing while bgm
    /// is null.
    /// </summary>
    public static void UpdateBGMVolume()
    {
        if (bgm)
        {
            bgm.GetComponent<AudioSource>().mute = !LocalDataService.GetPlayerInfo().music;
        }
    }

    void OnDestroy()
    {
        // Clearing the static reference turns the static Play methods into no-ops once the manager
        // is gone.
        instance = null;
        Resources.UnloadUnusedAssets();
    }
}
