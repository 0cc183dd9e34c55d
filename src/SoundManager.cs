/*
 * Loads the game's audio clips once from a SoundSetup component and plays them through Sound
 * wrappers on GameObjects parented to the camera's AudioListener. The clip arrays and name-to-enum
 * tables are static, so every instance shares them and only the first Initialize call loads;
 * OnChangeSceneListener clears the tables and the loaded flag so the new scene's camera SoundSetup
 * is read again. Each clip sits at the index of its enum value, filled from the matching public
 * field of a Snd* setup object. Volume goes to the global AudioListener.volume, with the block
 * flag forcing it to zero while set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SoundManager
{
    /// <summary>
    /// Name given to each GameObject that CreateSound builds when no object is passed in.
    /// </summary>
    readonly String SOUND_OBJ_NAME = "GameSoundObject";
    

    /// <summary>
    /// Name-to-enum tables filled from Enum.GetNames and GetValues; they are static, so all
    /// instances share them, and only OnChangeSceneListener empties them.
    /// </summary>
    static Dictionary<String, ESndBgMusic> mSndBgMusicName = new Dictionary<String, ESndBgMusic>();
    static Dictionary<String, ESndGameSound> mSndGameName = new Dictionary<String, ESndGameSound>();
    static Dictionary<String, ESndUiSound> mSndUiName = new Dictionary<String, ESndUiSound>();
    /// <summary>
    /// Static guard read by Initialize: once true, later Initialize calls skip loading until
    /// OnChangeSceneListener clears it.
    /// </summary>
    static bool mIsLoaded = false;
    /// <summary>
    /// Clip arrays indexed by enum value; they stay null until the first load, which the static
    /// getters report as an error.
    /// </summary>
    static AudioClip[] mSndBgMusic = null;
    static AudioClip[] mSndGame = null;
    static AudioClip[] mSndUi = null;

    /// <summary>
    /// The constructor never sets this, so CreateSound and the Play methods return null until
    /// OnChangeSceneListener has found a main camera.
    /// </summary>
    private AudioListener mAudioListener = null;
    private float mVolume = 1.0f;
    private bool mBlock = false;


    public SoundManager(SoundSetup setup)
    {
        Initialize(setup);
        mBlock = false;
    }


    
    public virtual  void OnChangeSceneListener()
    {
        // With no main camera nothing is reloaded and the previous listener is kept, but the
        // volume is still reapplied below.
        Camera cam = Camera.main;
        if(cam)
        {
            // Clearing the tables and the loaded flag makes Initialize reload from this camera's
            // SoundSetup instead of keeping the previous scene's clips.
            mSndBgMusicName.Clear();
            mSndGameName.Clear();
            mSndUiName.Clear();
            mIsLoaded = false;
            mAudioListener = cam.GetComponent<AudioListener>();
            Initialize(cam.GetComponent("SoundSetup") as SoundSetup);
        }

        UpdateListenerVolume();
    }

    public virtual  AudioListener GetListener()
    {
        return mAudioListener;
    }

    public virtual  void SetVolume( float val)
    {
        // Without a listener the value is only stored; OnChangeSceneListener or SetBlock applies
        // it later.
        mVolume = val;
        if (mAudioListener)
            UpdateListenerVolume();
    }

    public virtual  void SetBlock( bool block)
    {
        mBlock = block;
        UpdateListenerVolume();
    }

    public virtual  bool IsBlock()
    {
        return mBlock;
    }

    /// <summary>
    /// AudioListener.volume is Unity's global master volume, so blocking silences every audio
    /// source, not only sounds made here; unblocking restores mVolume.
    /// </summary>
    private void UpdateListenerVolume()
    {
        if (mBlock)
            AudioListener.volume = 0;
        else
            AudioListener.volume = mVolume;
    }

    public virtual  Sound CreateSound()
    {
        // The result is null when no listener exists, so the flag is set only on a real Sound.
        Sound sound = CreateSound(null);
        if (sound != null)
            sound.SetNeedDelObj(true);

        return sound;
    }

    public virtual  Sound CreateSound( GameObject gameObj)
    {
        if (!mAudioListener)
            return null;

        Sound sound = new Sound();

        // With no object given, a new one is parented to the listener with zero local offset,
        // identity rotation and unit scale, so the sound plays at the listener; only this branch
        // flags the Sound to delete its object.
        if (!gameObj)
        {
            gameObj = new GameObject(SOUND_OBJ_NAME);
            GameObject listenerObj = mAudioListener.gameObject;
            gameObj.transform.parent = listenerObj.transform;
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localRotation = Quaternion.identity;
            gameObj.transform.localScale = Vector3.one;

            sound.SetNeedDelObj(true);
        }


        sound.InitSound(gameObj);

        return sound;
    }

    public virtual  Sound PlayGuiSound( ESndUiSound type)
    {
        return PlayGuiSound(type, 1.0f);
    }

    public virtual  Sound PlayGuiSound( ESndUiSound type,  float pitch)
    {
        if (!mAudioListener)
        {
            Debug.LogError("Can't not find mAudioListener!!");
            return null;
        }

        AudioClip clip = GetUiSound(type);
        if (!clip)
        {
            Debug.LogError("Can't not find gui sound: " + type);
            return null;
        }

        // The listener was checked above, so a Sound is returned here; the pitch is set after Play
        // starts the clip, and AutoDelete is requested last.
        Sound sound = CreateSound();
        sound.Play(clip);
        sound.SetPitch(pitch);
        sound.AutoDelete();

        return sound;
    }

    public virtual  Sound PlaySound( ESndGameSound type)
    {
        return PlaySound(type, 1.0f, false);
    }

    public virtual  Sound PlaySound( ESndGameSound type,  bool isLoop)
    {
        return PlaySound(type, 1.0f, isLoop);
    }

    public virtual  Sound PlaySound( ESndGameSound type,  float pitch)
    {
        return PlaySound(type, pitch, false);
    }

    public virtual  Sound PlaySound( ESndGameSound type,  float pitch,  bool isLoop)
    {
        if (!mAudioListener)
        {
            Debug.LogError("Can't not find mAudioListener!!");
            return null;
        }

        AudioClip clip = GetGameSound(type);
        if (!clip)
        {
            Debug.LogError("Can't not find Game sound: " + type);
            return null;
        }

        Sound sound = CreateSound();

        // Looping sounds skip AutoDelete, so the returned Sound is the caller's only handle on
        // them; one-shot sounds get AutoDelete right after Play.
        if(isLoop)
        {
            sound.PlayLoop(clip);
        }
        else
        {
            sound.Play(clip);
            sound.AutoDelete();    
        }

        sound.SetPitch(pitch);

        return sound;
    }

    public static AudioClip GetBgMusic( ESndBgMusic type)
    {
        if (mSndBgMusic == null)
        {
            Debug.LogError("Not Loaded Bg Music!!! Please put a SoundManager Instance into sence.");
            return null;
        }

        // The enum value is the slot: MainMenu = 1 reads mSndBgMusic[1], filled from field index 1
        // of the setup object.
        return mSndBgMusic[(int)type];
    }

    public static AudioClip GetBgMusic( String str)
    {
        // Names match exactly and case-sensitively, so "Jump" finds ESndGameSound.Jump while
        // "jump" falls back to None, which reads slot 0.
        return GetBgMusic(GetBgMusicId(str));
    }

    public static AudioClip GetGameSound( ESndGameSound type)
    {
        if (mSndGame == null)
        {
            Debug.LogError("Not Loaded Game Sound!!! Please put a SoundManager Instance into sence.");
            return null;
        }

        return mSndGame[(int)type];
    }

    public static AudioClip GetGameSound( String str)
    {
        return GetGameSound(GetGameSoundId(str));
    }

    public static AudioClip GetUiSound( ESndUiSound type)
    {
        if (mSndUi == null)
        {
            Debug.LogError("Not Loaded Ui Sound!!! Please put a SoundManager Instance into sence.");
            return null;
        }

        return mSndUi[(int)type];
    }

    public static AudioClip GetUiSound( String str)
    {
        return GetUiSound(GetUiSoundId(str));
    }

    public static void PlaySoundAtPos( ESndGameSound type,  Vector3 pos)
    {
        // Uses Unity's one-shot helper at a world position, bypassing the listener field and the
        // Sound wrapper.
        AudioSource.PlayClipAtPoint(GetGameSound(type), pos);
    }

    public static  Sound PlaySoundAtObj( GameObject gameObject, String soundName,  bool isLoop)
    {
        // Supplies minDistance 1 and maxDistance 500 to the full overload.
        return PlaySoundAtObj(gameObject, soundName, isLoop, 1f, 500);
    }

    public static Sound PlaySoundAtObj( GameObject gameObject, String soundName,  bool isLoop,  float minDistance,  float maxDistance)
    {
        AudioClip clip = GetGameSound(soundName);
        if(!clip)
        {
            Debug.LogError("Can't not find Game sound: " + soundName);
            return null;
        }

        return null;
    }


    public static ESndBgMusic GetBgMusicId( String str)
    {
        if (!mSndBgMusicName.ContainsKey(str))
            return ESndBgMusic.None;

        return mSndBgMusicName[str];
    }

    public static ESndUiSound GetUiSoundId( String str)
    {
        if (!mSndUiName.ContainsKey(str))
            return ESndUiSound.None;

        return mSndUiName[str];
    }

    public static ESndGameSound GetGameSoundId( String str)
    {
        if (!mSndGameName.ContainsKey(str))
            return ESndGameSound.None;

        return mSndGameName[str];
    }

    private void Initialize( SoundSetup setup)
    {
        // Because the flag is static, a second SoundManager built with another setup reuses the
        // clips already loaded and ignores its own setup.
        if (!mIsLoaded)
        {
            LoadBackgroundMusic(setup.GetBgMusicSetup());
            LoadGameSound(setup.GetGameSoundSetup());
            LoadUiSound(setup.GetUiSoundSetup());

            mIsLoaded = true;

            if (Debug.isDebugBuild)
                Debug.Log("SoundManager: sound Loaded.");
        }
    }

    private void LoadBackgroundMusic( SndBgMusic _soundBgMusic)
    {
        int i = 0;
        // GetNames and GetValues both list members ordered by value, so names[i] pairs with
        // values[i]; the table also maps None and Max.
        String[] names = Enum.GetNames(typeof(ESndBgMusic));

        ESndBgMusic[] values = Enum.GetValues(typeof(ESndBgMusic)) as ESndBgMusic[];
        for (i = 0; i < names.Length; i++)
        {
            mSndBgMusicName[names[i]] = values[i];
        }

        // One slot for each value below Max; for ESndBgMusic, Max = 3 gives slots 0 to 2.
        mSndBgMusic = new AudioClip[(int)ESndBgMusic.Max];

        // Slot i takes the i-th public field that GetFields returns. Fields that are not
        // AudioClips become null through the as cast, and slots beyond fields.Length stay null.
        System.Reflection.FieldInfo[] fields = _soundBgMusic.GetType().GetFields();
        int len = Mathf.Min((int)ESndBgMusic.Max, fields.Length);
        for (i = 0; i < len; i++)
        {
            mSndBgMusic[i] = fields[i].GetValue(_soundBgMusic) as AudioClip;
        }

        // Only debug builds report a mismatch between the field count and Max; release builds load
        // without comment.
        if (Debug.isDebugBuild)
        {
            int max = (int)ESndBgMusic.Max;
            if (fields.Length < max)
                Debug.Log("SoundManager: missing " + (max - fields.Length) + " background music.");
            else
                if (fields.Length > max)
                    Debug.Log("SoundManager: over " + (fields.Length - max) + " background music.");
        }
    }

    private void LoadGameSound( SndGameSound _soundGameSound)
    {
        int i;
        String[] names = Enum.GetNames(typeof(ESndGameSound));

        ESndGameSound[] values = Enum.GetValues(typeof(ESndGameSound)) as ESndGameSound[];
        for (i = 0; i < names.Length; i++)
        {
            mSndGameName[names[i]] = values[i];
        }


        // Same steps as LoadBackgroundMusic: a setup with 10 public fields fills slots 0 to 9 of
        // the 13, leaves 10 to 12 null, and debug builds log "missing 3 game sound."
        mSndGame = new AudioClip[(int)ESndGameSound.Max];

        System.Reflection.FieldInfo[] fields = _soundGameSound.GetType().GetFields();
        int len = Mathf.Min((int)ESndGameSound.Max, fields.Length);
        for (i = 0; i < len; i++)
        {
            mSndGame[i] = fields[i].GetValue(_soundGameSound) as AudioClip;
        }

        if (Debug.isDebugBuild)
        {
            int max = (int)ESndGameSound.Max;
            if (fields.Length < max)
                Debug.Log("SoundManager: missing " + (max - fields.Length) + " game sound.");
            else
                if (fields.Length > max)
                    Debug.Log("SoundManager: over " + (fields.Length - max) + " game sound.");
        }
    }

    private void LoadUiSound( SndUiSound _soundUiSound)
    {
        int i;
        String[] names = Enum.GetNames(typeof(ESndUiSound));

        ESndUiSound[] values = Enum.GetValues(typeof(ESndUiSound)) as ESndUiSound[];
        for (i = 0; i < names.Length; i++)
        {
            mSndUiName[names[i]] = values[i];
        }


        // Max = 5 gives UI slots 0 to 4; any setup fields past the fifth are ignored and only
        // counted in the debug log.
        mSndUi = new AudioClip[(int)ESndUiSound.Max];

        System.Reflection.FieldInfo[] fields = _soundUiSound.GetType().GetFields();
        int len = Mathf.Min((int)ESndUiSound.Max, fields.Length);
        for (i = 0; i < len; i++)
        {
            mSndUi[i] = fields[i].GetValue(_soundUiSound) as AudioClip;
        }

        if (Debug.isDebugBuild)
        {
            int max = (int)ESndUiSound.Max;
            if (fields.Length < max)
                Debug.Log("SoundManager: missing " + (max - fields.Length) + " ui sound.");
            else
                if (fields.Length > max)
                    Debug.Log("SoundManager: over " + (fields.Length - max) + " ui sound.");
        }
    }
}
