/*
 * Holds game-wide state in static members of G: one instance of each manager, created when G's
 * statics first initialize, plus the shadow-mode flag, the level to enter and the last level
 * played.
 */
using UnityEngine;

[System.Serializable]
public class Goble : MonoBehaviour{
	
	// Use this for initialization
	public Goble () {
	}
	
	public virtual void Main () {
	}
}

[System.Serializable]
public class G{
	
	// Variable
	private static bool bIsShadow;
	private static int nLastLvl;
	
	// Managers
	public static PlayerPrefManager PlayerPreMgr = new PlayerPrefManager();
	public static UiManager UiMgr = new UiManager();
	public static PlayerManager PlayerMgr = new PlayerManager();
	public static LevelManager LevelMgr = new LevelManager();
	public static RaceManager RaceMgr = new RaceManager();
	public static MapManager MapMgr = new MapManager();
	public static RaceHandlerManager RhMgr = new RaceHandlerManager();
	public static ShadowRecord ShadowRec = new ShadowRecord();
	public static RepManager RpMgr = new RepManager();
	public static ItemManager ItemMgr = new ItemManager();
	/// <summary>
	/// Built from the SoundSetup component on the main camera, so a main camera must exist when G
	/// is first touched.
	/// </summary>
	public static SoundManager SoundMgr = new SoundManager((SoundSetup)Camera.mainCamera.transform.GetComponent("SoundSetup"));
	public static EffectManager EffectMgr = new EffectManager();
	public static BgMusicPlayerManager BgMPlayerMgr = new BgMusicPlayerManager();
	public static BoatDataManager BoatDataMgr = new BoatDataManager();
	public static BoatListManager BoatListMgr = new BoatListManager();
	
	// 要进入的关卡
	private static int nGoLevel = -1;
	
	// Function
	public static void SetIsShadow (bool b) {
		bIsShadow = b;
	}
	
	public static bool GetIsShadow () {
		return bIsShadow;
	}
	
	/// <summary>
	/// The stored level starts at -1 until set here, and GetLevel returns it unchanged.
	/// </summary>
	public static void SetLevel (int level) {
		nGoLevel = level;
	}
	
	public static int GetLevel () {
		return nGoLevel;
	}
	
	public static void SetLastLevel (int lvl) {
		nLastLvl = lvl;
	}
	
	public static int GetLastLevel () {
		return nLastLvl;
	}
}
