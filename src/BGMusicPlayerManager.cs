/*
 * Keeps one looping background music player attached to the main camera. OnChangeScene creates a
 * child object under the camera, which must have an AudioListener, and gets a Sound for it from
 * G.SoundMgr. Play and Stop pass through to that Sound and set a playing flag, and Release removes
 * both. Play and Stop do nothing until OnChangeScene has made the player.
 */
using System;
using UnityEngine;

[Serializable]
public class BgMusicPlayerManager
{
    private readonly float MUSIC_VOLUME = 1f;
    private readonly string PLAYER_OBJECT_NAME = "BackgroundMusicPlayer";

    private GameObject mMusicObject;
    private Sound mMusicPlayer;

    // state
    private bool mIsPlaying;

    /// <summary>
    /// Stops and deletes the Sound before destroying its host object, and clears both references so
    /// that the next OnChangeScene builds a new player.
    /// </summary>
    public virtual void Release()
    {
        if(mMusicPlayer != null)
        {
            mMusicPlayer.Stop();
            mMusicPlayer.Delete();
            mMusicPlayer = null;
        }

        if(mMusicObject)
        {
            UnityEngine.Object.Destroy(mMusicObject);
            mMusicObject = null;
        }

    }

    public virtual void OnChangeScene()
    {
        // create music object here
        var cam = Camera.main;
        if(cam && cam.GetComponent<AudioListener>())
        {
            mMusicObject = new GameObject(PLAYER_OBJECT_NAME);
            // With zero local position and rotation and unit scale, the music object sits exactly
            // on the camera and moves with it.
            mMusicObject.transform.parent = Camera.main.transform;
            mMusicObject.transform.localPosition = Vector3.zero;
            mMusicObject.transform.localRotation = Quaternion.identity;
            mMusicObject.transform.localScale = Vector3.one;
        }
        else
            Debug.LogError("Can't create music from Main Camera!!!!");


        // mMusicPlayer create here
        if(mMusicPlayer == null && mMusicObject)
        {
            // A player is made only when none exists and a host object was created. If the camera
            // check failed, it stays null and Play and Stop do nothing.
            mMusicPlayer = G.SoundMgr.CreateSound(mMusicObject);
            mMusicPlayer.SetVolume(MUSIC_VOLUME);
        }

    }
    public virtual void Play(ESndBgMusic type)
    {
        if(mMusicPlayer != null)
        {
            mMusicPlayer.PlayLoop(type);
            // The flag shows only the last Play or Stop call, not whether the AudioSource is
            // actually still sounding.
            mIsPlaying = true;
        }
    }

    public virtual void Stop()
    {
        if(mMusicPlayer != null)
        {
            mMusicPlayer.Stop();
            mIsPlaying = false;
        }
    }

    public virtual bool IsPlaying()
    {
        return mIsPlaying;
    }

    public virtual void Main()
    {
    }
}
