/*
 * Keeps replays in three id-keyed tables: stored reps, reps being recorded and reps being played.
 * A recording starts in mRecordingReps, gathers data through Record, and FinishRecord moves it
 * into mStoreReps, from which SaveRep writes it to disk. Playback puts a clone of a stored rep
 * into mPlayingReps in StartPlay. ReadyToPlay positions the shadow player, Play advances it and
 * FinishPlay drops it. Files are named REP_PATH plus the id, under a per-platform folder that
 * LoadRep and SaveRep choose the same way.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RepManager
{
	/// <summary>
	/// Replays available for playing or saving; filled by LoadRep and by FinishRecord.
	/// </summary>
	protected Dictionary<int,Rep> mStoreReps;
	protected Dictionary<int,Rep> mRecordingReps;
	protected Dictionary<int,Rep> mPlayingReps;
	
	public RepManager()
	{
		mStoreReps = new Dictionary<int,Rep>();
		mRecordingReps = new Dictionary<int,Rep>();
		mPlayingReps = new Dictionary<int,Rep>();
	}
	
	//回放最大数量
	protected static int REP_MAX_NUM = 7;
	//回放存放路径
	protected static string REP_PATH = "Rep";
	
	//==========================================================================
	// 初始化, 销毁	
	//==========================================================================
	public virtual void Initialize()
	{
		// Ids run from 1 to REP_MAX_NUM inclusive, so with 7 this tries the files Rep1 through
		// Rep7; a missing file only logs and returns false.
		for(int i = 1; i <= REP_MAX_NUM; i++)
		LoadRep(i);
	}
	
	//==========================================================================
	// 主循环
	//==========================================================================
	public virtual void Update(float deltaTime)
	{
		
	}
	
	//==========================================================================
	// UI
	//==========================================================================
	public virtual void ClearActingReps()
	{
		// Drops in-progress recordings and playbacks without calling FinishRecord or FinishPlay on
		// them; stored reps stay.
		mRecordingReps.Clear();
		mPlayingReps.Clear();
	}
	
	//==========================================================================
	// 存储
	//==========================================================================
	
	//创建回放数据
	protected virtual Rep CreateRep(int repType, int repID)
	{
		// Only RepType.Race has a concrete class; any other type gives null, which every caller
		// here treats as failure.
		switch(repType)
		{
		case (int)RepType.Race:
			return new RepRace(repID);
		default:
			return null;
		}
	}
	
	//加载回放文件
	public virtual bool LoadRep(int id)
	{
		// For id 3 the file name is "Rep3", with no extension.
		string repName = REP_PATH + id;
		
		string repPath = Application.persistentDataPath;
		// Folder choice: the editor and the Windows player use dataPath, Android and unlisted
		// platforms use persistentDataPath, iOS uses the derived Documents folder, and web players
		// return false.
		if( Application.isEditor )
			repPath = Application.dataPath;
		else
		{
			if( Application.platform == RuntimePlatform.WindowsWebPlayer ||
			    Application.platform == RuntimePlatform.OSXWebPlayer )
					return false;
			
			if( Application.platform == RuntimePlatform.Android )
				repPath = Application.persistentDataPath; //Android平台
			else if(Application.platform == RuntimePlatform.WindowsPlayer)
		        repPath = Application.dataPath;	//Windows平台
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{ //IOS平台
				// Removes the last five characters of dataPath, then everything from the last
				// slash on, and appends /Documents.
				repPath =  Application.dataPath.Substring(0, Application.dataPath.Length - 5);
				repPath = repPath.Substring(0, repPath.LastIndexOf("/")) + "/Documents";
			}
		}
		
		// On platforms not listed, repPath stays persistentDataPath.
		string filePath = repPath + "/" + repName;
		if( !System.IO.File.Exists(filePath) )
		{
			UnityEngine.Debug.Log("RepManager.LoadRep " + filePath + " dosen't exist.");
			return false;
		}
		
		BinaryFileReader fileReader = new BinaryFileReader();
		if(!fileReader.Open(filePath))
		{
			UnityEngine.Debug.Log("RepManager.LoadRep " + filePath + " can't be opened.");
			return false;
		}
		
		// The file header is two ints, type then id; a file whose stored id differs from the id in
		// its name is rejected.
		int repType = fileReader.ReadInt();
		int repID = fileReader.ReadInt();
		if(repID != id)
		{
			UnityEngine.Debug.Log("RepManager.LoadRep file id " + repID + ":" + id + " not match." );
			fileReader.Close();
			return false;
		}
		
		Rep rep = null;
		// A rep already stored for this id is loaded into again rather than replaced by a new
		// object.
		if(mStoreReps.ContainsKey(id))
			rep = mStoreReps[id];
		else
		{
			rep = CreateRep(repType, id);
			mStoreReps.Add(id, rep);
		}
		
		if(rep == null)
		{
			UnityEngine.Debug.Log("RepManager.LoadRep can't create rep:" + repType + "-" + repID);
			
			fileReader.Close();
			return false;
		}
		
		// After a successful Open the reader is closed on every return path; the result is
		// whatever rep.Load reports.
		bool result = rep.Load(fileReader);
		fileReader.Close();
		return result;
	}
	
	//保存回放文件
	public virtual bool SaveRep(int id)
	{
		if(!mStoreReps.ContainsKey(id))
				{
						UnityEngine.Debug.Log("RepManager.SaveRep rep " + id + " dosen't exist.");
			return false;
				}
		
		Rep rep = mStoreReps[id];
		// Only a non-empty stored rep is written; a rep still recording is not in mStoreReps until
		// FinishRecord.
		if(rep == null || rep.IsEmpty())
			{
							UnityEngine.Debug.Log("RepManager.SaveRep rep" + id + "is null or empty.");					
				return false;
			}
		
		string repName = REP_PATH + id;
		// Must match LoadRep's folder choice so that a saved file is found again by the next
		// Initialize.
		string repPath = Application.persistentDataPath;
		if( Application.isEditor )
			repPath = Application.dataPath;
		else
		{
			if( Application.platform == RuntimePlatform.WindowsWebPlayer ||
			    Application.platform == RuntimePlatform.OSXWebPlayer )
					return false;
			if( Application.platform == RuntimePlatform.Android )
				repPath = Application.persistentDataPath; //Android平台
			else if(Application.platform == RuntimePlatform.WindowsPlayer)
				repPath = Application.dataPath;	//Windows平台
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{ //IOS平台
				repPath =  Application.dataPath.Substring(0, Application.dataPath.Length - 5);
				repPath = repPath.Substring(0, repPath.LastIndexOf("/")) + "/Documents";
			}
		}
		
		string filePath = repPath + "/" + repName;
		BinaryFileWriter fileWriter = new BinaryFileWriter();
		if(!fileWriter.Open(filePath))
		{
			UnityEngine.Debug.Log("RepManager.SaveRep " + filePath + " can't be created.");
			return false;
		}
		
		bool result = rep.Save(fileWriter);
		fileWriter.Close();
		
		return result;
	}
	
	//==========================================================================
	// 录像
	//==========================================================================
	
	//开始录像
	public virtual bool StartRecord(int repType, int repID)
		{
		// Only one recording per id at a time; a second StartRecord for the same id fails instead
		// of restarting it.
		if(mRecordingReps.ContainsKey(repID))
		{
						UnityEngine.Debug.Log("RepManager.StartRecord " + repID + " already in recording.");
			return false;
				}

		Rep rep = CreateRep(repType, repID);
		if(rep == null)
		{
						UnityEngine.Debug.Log("RepManager.StartRecord " + repID + " can't be created.");
					return false;
		}
		
		rep.StartRecord();
		mRecordingReps.Add(repID, rep);
		return true;
	}
		
	//完成录像
	public virtual bool FinishRecord(int id)
	{
		if(!mRecordingReps.ContainsKey(id))
				{
						UnityEngine.Debug.Log("RepManager.FinishRecord " + id + " dosen't exist.");
			return false;
				}
		
				Rep rep = mRecordingReps[id];
				// Replaces any stored rep with the same id, so a new recording overwrites the old
				// one in memory; the file changes only when SaveRep runs.
				if(mStoreReps.ContainsKey(id))
					mStoreReps[id] = rep;
				else
					mStoreReps.Add(id, rep);
					
				rep.FinishRecord();
				mRecordingReps.Remove(id);
		
		return true;
	}
	
	//记录
	public virtual void Record(int id, float deltaTime, Player player, RepEventType @event)
	{
		// Unknown ids and null players are ignored without logging, so this can be called every
		// frame whether or not recording is on.
		if(!mRecordingReps.ContainsKey(id))
			return;
		
		Rep rep = mRecordingReps[id];
		if(rep == null)	
			return;
		
		if(player == null)
			return;
		
		//记录数据
		rep.Record(deltaTime, player, @event);
	}
	
	//==========================================================================
	// 回放
	//==========================================================================
	
	//开始回放
	public virtual bool StartPlay(int id)
		{
		if(mPlayingReps.ContainsKey(id))
		{
						UnityEngine.Debug.Log("RepManager.StartPlay " + id + " already in playing.");			
					return false;
				}
		
		if(!mStoreReps.ContainsKey(id))
		{
						UnityEngine.Debug.Log("RepManager.StartPlay " + id + " not exists.");			
					return false;
		}
			
		Rep rep = mStoreReps[id];
		if(rep == null || rep.IsEmpty())
				{
						UnityEngine.Debug.Log("RepManager.StartRecord " +id + " is null or empty.");
			return false;
				}
		
		// Playback uses the Clone, not the stored rep, and Play, ReadyToPlay and FinishPlay all
		// act on that clone.
		Rep clone = rep.Clone();
		clone.StartPlay();
		mPlayingReps.Add(id, clone);
		
		return true;
	}
	
	//完成回放
	public virtual bool FinishPlay(int id)
	{
		if(!mPlayingReps.ContainsKey(id))
		{
						UnityEngine.Debug.Log("RepManager.FinishPlay " + id + " dosen't exist.");
			return false;
		}
				
		Rep rep = mPlayingReps[id];
		rep.FinishPlay();
		mPlayingReps.Remove(id);
		
		return true;
	}
	
	//回放
	public virtual void Play(int id, float deltaTime, ShadowPlayer player)
	{
		if(!mPlayingReps.ContainsKey(id))
		{
			// Logs "End" whenever the id is not playing, for example on every call after
			// FinishPlay.
			UnityEngine.Debug.Log("End");
			return;
		}
		
		Rep rep = mPlayingReps[id];
		if(rep == null)	
			return ;
		
		rep.Play(deltaTime, player);
	}
	
	//获得回放Ready
	public virtual void ReadyToPlay(int id, ShadowPlayer player)
		{
		if(!mPlayingReps.ContainsKey(id))
			return;
		
		Rep rep = mPlayingReps[id];
		if(rep == null)	
			return;
		
		rep.ReadyToPlay(player);

		// Runs after rep.ReadyToPlay and places the player at the start position and rotation of
		// the same playing rep.
		player.InitPos(GetStartPosition(id), GetStartRotation(id));
	}
	
	public virtual UnityEngine.Vector3 GetStartPosition (int id)
	{
		// An id that is not playing gives the zero vector, and so does a null rep.
		if(!mPlayingReps.ContainsKey(id))
	  		return new UnityEngine.Vector3(0, 0, 0);
		
		Rep rep = mPlayingReps[id];
		if(rep == null)
			return UnityEngine.Vector3.zero;
		
		return rep.GetStartPosition();
	}
	
	public virtual UnityEngine.Quaternion GetStartRotation(int id)
	{
		// An id that is not playing gives the all-zero quaternion (0,0,0,0), while a null rep
		// gives identity.
		if(!mPlayingReps.ContainsKey(id))
	  		return new UnityEngine.Quaternion(0, 0, 0, 0);
		
		Rep rep = mPlayingReps[id];
		if(rep == null)	
			return UnityEngine.Quaternion.identity;

		return rep.GetStartRotation();
	}
}
