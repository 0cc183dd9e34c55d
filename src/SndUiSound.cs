/*
 * Holds the interface sound clips as serializable AudioClip fields; None stays null.
 */
using System;
using UnityEngine;

[Serializable]
public class SndUiSound
{
public readonly AudioClip None;
public AudioClip ButtonClick;
public AudioClip ReturnClick;
public AudioClip Select;
public AudioClip NewLap;

}
