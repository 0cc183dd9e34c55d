/*
 * Keeps one LevelData per map and builds the current Level from one of them. Maps are numbered 1
 * to PlayerData.MAX_MAP but stored at the number minus one. Init takes the 1-based level number,
 * while GetLevelData takes the 0-based array index. When no level exists, the map center falls
 * back to Vector3.zero and the left-top to Vector3.one.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class LevelManager{
	public const string CHECKPOINT_FILE_PATH = "Configs/CheckPoints/";

	public const string STARTPOINT_FILE_PATH = "Configs/StartPoints/";

	public const string CONFIG_NAME = "map_";
	public LevelManager ()
	{
			leveldata = new LevelData[PlayerData.MAX_MAP];
			int i = 0;
			while( i<PlayerData.MAX_MAP){
					leveldata[i] = new LevelData(i+1);
					i = i+1;
			}
	}

	public virtual void Init (int lvl)
	{
			if( (level)!=null){
				level = null;
			}
			// Example: level 3 uses leveldata[2] with the setting name map_3.
			leveldata[((lvl-1))].mSettingName = (CONFIG_NAME+lvl);
			level = new Level(lvl,leveldata[((lvl-1))]);
	}

	public virtual Level GetCurrentLevel ()
	{
			return level;
	}

	public virtual void InitMiniMap ()
	{
			if( (level) != null){
				level.ExtractSmallMapData();
			}
	}

	public virtual LevelData GetLevelData (int lvl)
	{
			// This index is 0-based, unlike the lvl that Init takes.
			if( ( (lvl) < (0) ) || ( (lvl) >= (PlayerData.MAX_MAP) ) ){
				return null;
			}
			return leveldata[lvl];
	}

	public virtual Vector3 GetCurrentMapCenter (){
			return level==null ? Vector3.zero : level.GetSmallMapCenter();
	}

	public virtual Vector3 GetCurrentMapLeftTop (){
			return level==null ? Vector3.one : level.GetSmallMapLeftTop();
	}

	public virtual void Main ()
	{
			
	}

	private LevelData[] leveldata = null;

	private Level level = null;	
}
