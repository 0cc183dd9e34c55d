/*
 * Spins its GameObject about its own up axis by 2.52 degrees per frame, so the turning speed
 * follows the frame rate.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class AutoRotation : MonoBehaviour
{
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
		this.transform.rotation = this.transform.rotation * Quaternion.AngleAxis(2.52f, Vector3.up);
	}
	public virtual void Main()
	{
	}
} // AutoRotation
