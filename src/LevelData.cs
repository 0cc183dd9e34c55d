/*
 * Gathers what a map screen shows for one level number: title and name textures loaded from
 * numbered resource paths, the best time and score saved in player prefs, and a lock flag.
 */
using UnityEngine;

[System.Serializable]
public class LevelData{

	// Const 
	// 地图图片的路径
	private readonly string		TEXTURE_PATH ;
	private readonly string		DETAIL_NAME;
	// Variable
	
	public string 		mSettingName ;
	// 地图的标题
	public Texture2D 		texTitle;
	// 地图的细节
	public Texture2D 		texDeltail;
	
	// 最好的时间.
	public float nBestTime;
	// 最好的分数
	public int 	 nBestPoint;
	
	// 是否解锁
	public bool bIsLock;
	// Function
	public LevelData (int level) {
		TEXTURE_PATH = "Textures/Map/Map_";
		DETAIL_NAME = "Textures/Map/Name_";
		
		mSettingName = string.Empty;
		
		texTitle = ObjectLoader.LoadTexture2D(TEXTURE_PATH + level);
		texDeltail = ObjectLoader.LoadTexture2D(DETAIL_NAME + level);
		nBestTime = G.PlayerPreMgr.GetMapBestTime(level);
		nBestPoint = G.PlayerPreMgr.GetMapBestPoint(level);
		// A level is open when its number is at or below the saved unlock value; with 3 saved,
		// level 3 is open and level 4 is locked.
		if(level <= G.PlayerPreMgr.GetMapLock())
			bIsLock = false;
		else
			bIsLock = true;
	}
	
	public virtual void Release (){
		UnityEngine.Object.Destroy(texTitle);
		UnityEngine.Object.Destroy(texDeltail);
		texTitle = null;
		texDeltail = null;
	}
	
	public virtual void Main () {
	}
}
