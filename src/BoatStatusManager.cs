/*
 * Holds no state and does nothing, since its constructor and Main are both empty.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class BoatStatusManager{
	public BoatStatusManager ()
	{
			
	}

	public virtual void Main ()
	{
			
	}
}
