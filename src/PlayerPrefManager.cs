/*
 * Typed wrapper over Unity PlayerPrefs using fixed key strings. Per-map and per-boat values append
 * the id to a prefix, so the best time for map 3 is stored under "MapTime3". Each getter supplies
 * the default returned when a key was never written, and booleans are stored as 1 or 0. The key
 * fields are public and writable, so changing one leaves earlier saved values under the old key.
 */
using System;

[Serializable]
public class PlayerPrefManager
{
	public static String MAP_TIME="MapTime";
	public static String MAP_POINT="MapPoint";
	public static String PLAYER_POINT="Point";
	public static String MAP_LOCK="MapLock";
	public static String BOAT_LOCK="BoatLock";
	public static String SOUND_STATUS="SoundStatus";
	public static String MUSIC_STATUS="MusicStatus";
	public static String CONTROL_STATUS="ControlStatus";
	public static String BOAT_STATUS="BoatSelect";
	public static String FIRST_PLAY="Map";
	public static String TEMP_MAP_ID="TempMapID";
	
	public virtual  void  SetTempMapID( int  tmID  ) 
	{
		UnityEngine.PlayerPrefs.SetInt( TEMP_MAP_ID, tmID );
	}
	
	public virtual  int  GetTempMapID(   ) 
	{
		// -1 means no temporary map id was stored.
		return UnityEngine.PlayerPrefs.GetInt( TEMP_MAP_ID, -1 );
	}
	
	public virtual  int  GetBoatSelect(   ) 
	{
		return UnityEngine.PlayerPrefs.GetInt( BOAT_STATUS, 0 );
	}
	
	public virtual  float  GetMapBestTime( int  mapId  ) 
	{
		// -1 when the map has no stored best time.
		return UnityEngine.PlayerPrefs.GetFloat( MAP_TIME + mapId, -1 );
	}
	
	public virtual  int  GetMapBestPoint( int  mapId  ) 
	{
		return UnityEngine.PlayerPrefs.GetInt( MAP_POINT + mapId, 0 );
	}
	
	public virtual  int  GetMapLock(   ) 
	{
		// Defaults to 1 when never set.
		return UnityEngine.PlayerPrefs.GetInt( MAP_LOCK, 1 );
	}
	
	public virtual  int  GetBoatLock( int  boatID  ) 
	{
		return UnityEngine.PlayerPrefs.GetInt( BOAT_LOCK + boatID, 0 );
	}
	
	public virtual  bool  GetSoundStatus(   ) 
	{
		return ( UnityEngine.PlayerPrefs.GetInt( SOUND_STATUS, 1 ) != 0 );
	}
	
	public virtual  bool  GetFirstplay( int  map  ) 
	{
		// True until SetFirstPlay writes 0 for that map.
		return ( UnityEngine.PlayerPrefs.GetInt( FIRST_PLAY + map, 1 ) != 0 );
	}
	
	public virtual  bool  GetMusicStatus(   ) 
	{
		return ( UnityEngine.PlayerPrefs.GetInt( MUSIC_STATUS, 1 ) != 0 );
	}
	
	public virtual  int  GetControlStatus(   ) 
	{
		return UnityEngine.PlayerPrefs.GetInt( CONTROL_STATUS, 1 );
	}
	
	public virtual  int  GetPlayerPoint(   ) 
	{
		return UnityEngine.PlayerPrefs.GetInt( PLAYER_POINT, 0 );
	}
	
	public virtual  void  SetPlayerPoint( int  point  ) 
	{
		UnityEngine.PlayerPrefs.SetInt( PLAYER_POINT, point );
	}
	
	public virtual  void  SetMapBestTime( int  mapId, float  time  ) 
	{
		UnityEngine.PlayerPrefs.SetFloat( MAP_TIME + mapId, time );
	}
	
	public virtual  void  SetMapBestPoint( int  mapId, int  point  ) 
	{
		UnityEngine.PlayerPrefs.SetInt( MAP_POINT + mapId, point );
	}
	
	public virtual  void  SetFirstPlay( int  map  ) 
	{
		UnityEngine.PlayerPrefs.SetInt( FIRST_PLAY + map, 0 );
	}
	
	public virtual  void  SetMapLock( int  count  ) 
	{
		UnityEngine.PlayerPrefs.SetInt( MAP_LOCK, count );
	}
	
	public virtual  void  SetBoatLock( int  boatID  ) 
	{
		// Writes 1 for the boat; boats never written read back as 0.
		UnityEngine.PlayerPrefs.SetInt( BOAT_LOCK + boatID, 1 );
	}
	
	public virtual  void  SetSoundStatus( bool  on  ) 
	{
		UnityEngine.PlayerPrefs.SetInt( SOUND_STATUS, ( !( on ) ? 0 : 1 ) );
	}
	
	public virtual  void  SetMusicStatus( bool  on  ) 
	{
		UnityEngine.PlayerPrefs.SetInt( MUSIC_STATUS, ( !( on ) ? 0 : 1 ) );
	}
	
	public virtual  void  SetControlStatus( int  on  ) 
	{
		// Any nonzero value is stored as 1.
		UnityEngine.PlayerPrefs.SetInt( CONTROL_STATUS, ( ( on == 0 ) ? 0 : 1 ) );
	}
	
	public virtual  void  SetBoatSelect( int  n  ) 
	{
		UnityEngine.PlayerPrefs.SetInt( BOAT_STATUS, n );
	}
	
	public virtual   void Main(  ){}

}
