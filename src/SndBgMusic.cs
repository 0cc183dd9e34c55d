/*
 * Holds the background music clips as serializable AudioClip fields; None stays null.
 */
using System;
using UnityEngine;

[Serializable]
public class SndBgMusic
{
public readonly AudioClip None;
public AudioClip MainMenu;
public AudioClip Afd;

}
