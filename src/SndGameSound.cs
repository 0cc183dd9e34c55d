/*
 * Holds the in-game sound effect clips as serializable AudioClip fields. The readonly None field
 * has no initializer, so it stays null.
 */
using System;
using UnityEngine;

[Serializable]
public class SndGameSound
{
public readonly AudioClip None;
public AudioClip Add_Speed;
public AudioClip Jump;
public AudioClip Begin;
public AudioClip End;
public AudioClip Grass;
public AudioClip Engine;
public AudioClip Point;
public AudioClip WrongWay;
public AudioClip Win;
public AudioClip Lost;
public AudioClip Bomb;
public AudioClip Fish;

}
