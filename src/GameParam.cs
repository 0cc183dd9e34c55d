using System;
using UnityEngine;

/// <summary>
/// Holds fixed UI sizes and flags shared across scenes through static fields.
/// </summary>
[System.Serializable]
public class GameParam{
	
	// Variables
	public static readonly float DEFAULT_UI_WIDTH	= 960	;
	public static readonly float DEFAULT_UI_HEIGHT	= 640	;
	
	//默认宽度
	public const float DEFAULT_WIDTH				= 960	;
	//默认高度
	public const float DEFAULT_HEIGHT				= 640	;
	
	//主要创建对象规格
	public const int DEFAULT_BOAT_COUNT				= 1;

	// Music ?
	public static bool MUSIC_ON;
	// Sound ?
	public static bool SOUND_ON;
	
	// whether The game playing?
	public static bool GAME_PLAY;
	
	// Last Game Win ?
	public static bool LAST_WIN;
	
	// Functions
	/// <summary>
	/// Determines whether last game is win.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is win; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsWin (){
		return LAST_WIN;
	}
	
	///<summary>
	/// Set Last game win.
	/// </summary>
	public static void SetWin (bool win) {
		LAST_WIN = win;
	}
	
	/// <summary>
	/// Casts the float constant to an int for pixel APIs; 960 becomes exactly 960.
	/// </summary>
	public static int GetDefaultWidth(){
		return (int)DEFAULT_WIDTH;
	}

	public static int  GetDefaultHeight(){
		return (int)DEFAULT_HEIGHT;
	}
}
