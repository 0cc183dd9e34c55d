/*
 * Static player settings and fixed game counts shared across scenes; InitG.ReadConfig fills the
 * control type, points, unlocked maps and selected boat from player prefs.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData{
	// 控制方式
	public static int CONTROL_TYPE;
	
	// 玩家点数
	public static int PLAYER_POINT;
	
	// 可用地图数量
	public static int UNLOCK_MAP;
	
	// 可用的船的数量
	public static int UNLOCK_BOAT;
	

	//当前选择的船是谁？ 0： 1：2：3：4： 
	public static int CURBOAT;
	
	//是否有车库提示
	public static bool GARAGE_TIP;
	
	public const int MAX_MAP = 7;
	// 系统变量
	public static int PLAYER_INDEX;
	
	// 船的个数
	public const int BOAT_COUNT = 5; // 游戏中总共的船，屏蔽了萌萌，现在只有5条	
	public const int PLAYER_COUNT = 5;
	
}
