using UnityEngine;

[System.Serializable]
public class Redirect : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start () 
	{
		// Loads build scene index 1 straight away, which assumes that scene is next in the build
		// list.
		Application.LoadLevel(1);
	}
}
