/*
 * Wraps one AudioSource that it adds to a given GameObject. It offers one-shot and looping
 * playback, by clip or by enum key, plus pause, resume, stop, and volume, pitch and distance
 * settings. InitSound must run first, because the Play and PlayLoop clip overloads use the source
 * without checking it, while the other calls do nothing when there is no source. The enum
 * overloads look up the clip through SoundManager and pass it on to the clip overloads.
 * mNeedDelObject decides whether cleanup removes only the AudioSource or the whole host object.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound
{
    private readonly string SOUND_OBJ_NAME = "GameSoundObject";

    // for one sound
    private bool mNeedDelObject;
    private GameObject mSoundObj;
    private AudioSource mSource;

    #region init

    public virtual void InitSound(GameObject gameObj)
    {
        mSoundObj = gameObj;

        // AddComponent adds a new AudioSource on each call, so one GameObject can host several
        // Sound wrappers, each with its own source.
        mSource = mSoundObj.AddComponent<AudioSource>();
        mSource.volume = 1.0f;
        mSource.playOnAwake = false;
    }

    public virtual void SetNeedDelObj(bool del)
    {
        mNeedDelObject = del;
    }
    #endregion

    #region autoDelete
    // will delete automatic for one shoot, you don't need to delete one shoot
    public virtual void AutoDelete()
    {
        // Destruction waits for the clip length, so a one-shot started just before this call can
        // finish; for example, a 2.5 s clip is removed 2.5 s later. When the flag is off, only the
        // AudioSource is removed and the object stays.
        if(!mNeedDelObject)
        {
            if(mSource)
                UnityEngine.Object.Destroy(mSource, mSource.clip.length);
        }
        else
        {
            if(mSoundObj && mSource && mSource.clip)
                UnityEngine.Object.Destroy(mSoundObj, mSource.clip.length);
        }
    }

    public virtual void Delete()
    {
        if(mSource)
        {
            UnityEngine.Object.Destroy(mSource);
            mSource = null;
        }

        // The host object is destroyed only when it is flagged as owned, but the reference is
        // dropped in both cases.
        if(mNeedDelObject && mSoundObj)
            UnityEngine.Object.Destroy(mSoundObj);

        mSoundObj = null;
    }
    #endregion



    public virtual bool IsPlaying()
    {
        return (mSource && mSource.isPlaying);
    }

    #region Play & Stop & Pause
    ////  play one shot
    // play audio once
    public virtual void Play(ESndGameSound type)
    {
        Play(SoundManager.GetGameSound(type));
    }

    public virtual void Play(ESndBgMusic type)
    {
        Play(SoundManager.GetBgMusic(type));
    }

    /// <summary>
    /// Setting a new clip replaces the one the source held, so any sound still playing is cut off
    /// and the new clip starts from the beginning.
    /// </summary>
    public virtual void Play(AudioClip clip)
    {
        mSource.clip = clip;
        mSource.loop = false;
        mSource.Play();
    }

    ////  loop
    public virtual void PlayLoop(ESndGameSound type)
    {
        PlayLoop(SoundManager.GetGameSound(type));
    }

    public virtual void PlayLoop(ESndBgMusic type)
    {
        PlayLoop(SoundManager.GetBgMusic(type));
    }

    public virtual void PlayLoop(AudioClip clip)
    {
        mSource.clip = clip;
        mSource.loop = true;
        mSource.Play();
    }

    public virtual void Pause()
    {
        if(mSource)
            mSource.Pause();
    }

    // maybe be clip is changed,so play with default
    public virtual void Play()
    {
        if(mSource)
            mSource.Play();
    }

    // continue with the paused clip
    public virtual void ContinuePlay()
    {
        // On a paused source, Play resumes from the paused position. The isPlaying check stops a
        // clip that is still running from being restarted.
        if(mSource && !mSource.isPlaying)
            mSource.Play();
    }

    // will back to the beginning
    public virtual void Stop()
    {
        if(mSource)
            mSource.Stop();
    }
    #endregion

    #region param
    public virtual void SetVolume(float val)
    {
        if(mSource)
            mSource.volume = val;
    }

    public virtual void SetPitch(float val)
    {
        if(mSource)
            mSource.pitch = val;
    }

    public virtual void SetMinDistance(float minDistance)
    {
        if(mSource)
            mSource.minDistance = minDistance;
    }

    public virtual void SetMaxDistance(float maxDistance)
    {
        if(mSource)
            mSource.maxDistance = maxDistance;
    }

    /// <summary>
    /// Uses the same test as IsPlaying.
    /// </summary>
    public virtual bool GetSoundState()
    {
        return (mSource && mSource.isPlaying);
    }
    #endregion

    public virtual void Main()
    {

    }
}
