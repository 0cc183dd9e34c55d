/*
 * Holds an array of logo textures assigned to a Unity component.
 */
using UnityEngine;

[System.Serializable]
public class LogoTex : MonoBehaviour {
	public Texture2D[] logos;
}
