/*
 * Unity component whose only method, Main, does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class UipLogo : MonoBehaviour
{

	public void Main ()
	{
	}
}
