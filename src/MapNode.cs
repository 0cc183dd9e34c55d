/*
 * One minimap marker: its texture, world position, a bomb flag and a screen rect.
 */
using UnityEngine;

[System.Serializable]
public class MapNode {
	public Texture2D texture;
	public Vector3 position;
	public bool bBomb;
	public Rect rect;
	
	//Functions
	public virtual void Release() 
	{
		if (texture)
			texture = null;
	}
}
