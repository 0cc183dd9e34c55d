/*
 * Holds one player's race state, which RaceHandlerManager reads and writes, partly through the
 * public fields directly. The three checkpoint collections have different lifetimes. The
 * watched-status map is rebuilt every tick, and the tick pass list is cleared at the start of each
 * verification. The lap passed set keeps entries across ticks until a lap completes or a backward
 * pass removes them.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RaceInfo{

    public int mCurLap;                                                 // 当前Lap

    public float mCurLapTime;                                           // 当前Lap Time

    public float mBestLapTime;                                          // 最佳Lap time

    public int mCurCheckPointID;                                        // 已通过的上一个检查点的ID

    public bool mIsFinish;                                              // 是否完成整场比赛

    public int mFinishRank;                                             // 比赛结束时完成的名次

    public float mTotalFinishTime;                                      // 比赛结束时的总时间

    public float mReverseElapsedTime;                                   // 逆行记时

    int mCurLapRank;                                                    // 当前LAP时的排名

    public float mRestDistance;                                         // 离比赛终点的距离

    Dictionary<int, CheckPointStatus> mTickPossibleCPStatus;            // 本帧可能通过的CP列表

    List<int> mTickPassCP;                                              // 本帧已通过的CP

    HashSet<int> mLapPassedCP;                                          // 本圈已通过的CP

    bool mIsNewLap;                                                     // 是否开始新的一圈

    bool mIsBeginLap;                                                   // 是否已经开始第一圈

    /// <summary>
    /// The collections are created here and afterwards only cleared, so their getters do not return
    /// null.
    /// </summary>
    public RaceInfo()
    {
        // Players with no estimate yet sort as farthest from the finish.
        mRestDistance = RaceHandlerManager.MAX_REST_DISTANCE;
        mTickPossibleCPStatus = new Dictionary<int, CheckPointStatus>();
        mTickPassCP = new List<int>();
        mLapPassedCP = new HashSet<int>();
    }

    public virtual void SetCurLapRank(int rank) { mCurLapRank = rank; }

    public virtual int GetCurLapRank() { return mCurLapRank; }

    public virtual float GetBestLapTime() { return mBestLapTime; }

    public virtual int GetCurLap() { return mCurLap; }

    public virtual bool IsBeginLap() { return mIsBeginLap; }

    public virtual void SetBeginLap(bool beginLap) { mIsBeginLap = beginLap; }

    public virtual bool IsNewLap() { return mIsNewLap; }

    public virtual void SetNewLap(bool newLap) { mIsNewLap = newLap; }

    public virtual bool IsFinish() { return mIsFinish; }

    public virtual void		SetFinish(bool finish) { mIsFinish = finish; }

	public virtual void 	SetTotalFinishTime (float time){ mTotalFinishTime = time; }

	public virtual float	GetTotalFinishTime () { return mTotalFinishTime; }

    public virtual void SetReverseElapsedTime(float time) { mReverseElapsedTime = time; }

    public virtual float GetReverseElapsedTime() { return mReverseElapsedTime; }

    public virtual int      GetCurCheckPointID(){ return mCurCheckPointID; }

    public virtual CheckPointStatus GetPossibleCPStatus(int id)
    {
        // This is the same lookup as GetTickPossibleCPStatus, returning null when the id is not
        // watched this tick.
        return mTickPossibleCPStatus.ContainsKey(id) ? mTickPossibleCPStatus[id] : null;
    }

    /// <summary>
    /// Returns the last id appended. The verifiers append depth first, so this is the end of the
    /// last chain walked. A value of -1 means no pass this tick.
    /// </summary>
    public virtual int GetLastPassCPId() { return mTickPassCP.Count > 0 ? mTickPassCP[mTickPassCP.Count - 1] : -1; }

    public virtual void ClearTickPossibleCPStatus() { mTickPossibleCPStatus.Clear(); }

    public virtual void AddTickPossibleCPStatus(int id, CheckPointStatus status)
    {
        // The indexer replaces an existing entry, so adding an id twice keeps the later status.
        mTickPossibleCPStatus[id] = status;
    }

    public virtual CheckPointStatus GetTickPossibleCPStatus(int id)
    {
        return mTickPossibleCPStatus.ContainsKey(id) ? mTickPossibleCPStatus[id] : null;
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, and RaceHandlerManager changes its status
    /// objects in place.
    /// </summary>
    public virtual Dictionary<int, CheckPointStatus> GetTickPossibleCPStatusList() { return mTickPossibleCPStatus; }
    public virtual void ClearTickPassCP() { mTickPassCP.Clear(); }
    
    public virtual void AddTickPassCP(int id) { mTickPassCP.Add(id); }

    public virtual List<int> GetTickPassCPList() { return mTickPassCP; }

    public virtual int GetTickPassCPCount() { return mTickPassCP.Count; }

    /// <summary>
    /// The hash set ignores a duplicate add, so a checkpoint crossed forward twice in one lap
    /// counts once.
    /// </summary>
    public virtual void AddLapPassedCP(int cpId) { mLapPassedCP.Add(cpId); }

    public virtual void RemoveLapPassedCP(int cpId)
    {
        // Removing an id that is absent does nothing.
        if (mLapPassedCP.Contains(cpId))
            mLapPassedCP.Remove(cpId);
    }

    public virtual bool IsLapPassedCP(int cpId) { return mLapPassedCP.Contains(cpId); }

    public virtual void ClearLapPassedCP() { mLapPassedCP.Clear(); }

    /// <summary>
    /// Returns the live set, which the level's all-passed test and the reset search read directly.
    /// </summary>
    public virtual HashSet<int> GetLapPassedCPList() { return mLapPassedCP; }

    public virtual void SetRestDistance(float dist) { mRestDistance = dist; }

    public virtual float GetRestDistance() { return mRestDistance; }

    public virtual void Main()
    {
    }
}
