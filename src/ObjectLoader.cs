/*
 * Static helpers over Resources.Load. The GameObject overloads instantiate the loaded prefab, the
 * second at a given position with the prefab's own rotation, while the texture loaders return the
 * asset itself. Each returns null when nothing of the requested type exists at the path.
 */
using UnityEngine;

[System.Serializable]
public class ObjectLoader{

    public ObjectLoader () {
	}
	
	public static GameObject LoadGameObject(string path){
		GameObject  pref = Resources.Load(path,typeof(GameObject)) as GameObject;
		return pref != null ? GameObject.Instantiate(pref) as GameObject : null;
	} 
	

	// Load Object with Pos
	public static GameObject LoadGameObject(string path,Vector3 pos){
		GameObject  pref = Resources.Load(path,typeof(GameObject)) as GameObject;
		if(null == pref)
			return null;
		return GameObject.Instantiate(pref, pos, pref.transform.rotation) as GameObject;
	} 
	
	// Load 2d Texture
	public static Texture2D LoadTexture2D (string path) {
		Texture2D  tex = Resources.Load(path,typeof(Texture2D)) as Texture2D;
		return tex;
	}
	
	// loader Texture
	public static Texture  LoadTexture (string path) {
		Texture  tex = Resources.Load(path,typeof(Texture)) as Texture;
		return tex ;
	}
	
  		// 主函数入口
  	public virtual void Main () {
	}
}
