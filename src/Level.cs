/*
 * Holds one level's start points and checkpoint graph, loaded from Resources when the level is
 * constructed, plus two small-map reference positions. Checkpoint 0 is the root of the lap.
 * CalculateRestDistance walks the prev links from it to give each checkpoint a rest distance,
 * walks the next links to give each a deep degree, and derives the lap length.
 * IsLapCheckPointsAllPassed and GetLocationFromCheckPoint follow the same id links through
 * GetCpData, which turns any bad id into null, including the -1 returned for a missing link.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

[System.SerializableAttribute]
public class Level
{
    private StartPoint[] mStartPointList;

    private CheckPoint[] mCheckPointList;

    private LevelData mLevelData;

    private float mLapLength;

    private int mID;

    private Vector3 mSmallMapCenter;

    private Vector3 mSmallMapLeftTop;

    public Level(int lvl, LevelData levelData)
    {
        mSmallMapCenter = Vector3.zero;
        mSmallMapLeftTop = Vector3.one;
        mID = lvl;
        this.mLevelData = levelData;
        // Both resources use the same setting name, and rest distances can be computed only after
        // the checkpoints are loaded.
        this.LoadStartPointFromResource("Configs/StartPoints/" + mLevelData.mSettingName);
        this.LoadCpDataFromResource("Configs/CheckPoints/" + mLevelData.mSettingName);
        this.CalculateRestDistance();
    }

    private void LoadStartPointFromResource(string filepath)
    {
        StartPointReader reader = new StartPointReader();
        mStartPointList = reader.Load(filepath);
        reader.Close();
    }

    private void LoadCpDataFromResource(string filepath)
    {
        CheckPointReader reader = new CheckPointReader();
        mCheckPointList = reader.Load(filepath);
        reader.Close();
    }

    /// <summary>
    /// Leaves every value at its default when the list is empty or checkpoint 0 is absent;
    /// mLapLength then stays 0.
    /// </summary>
    private void CalculateRestDistance()
    {
        if (this.mCheckPointList == null)
            return;
        if (this.mCheckPointList.Length <= 0)
            return;
        CheckPoint root = this.mCheckPointList[0];
        if (root == null)
            return;

        root.SetRestDistance(0f);

        int i = 0;
        CheckPoint temp = null;
        // Rest distance is measured backwards from the root along prev links.
        for (; i < root.GetPrevCount(); ++i)
        {
            temp = this.GetCpData(root.GetPrevPointId(i));
            if (temp == null)
                continue;
            RecursiveCaculateRestDistance(1, temp, root, root);
        }


        root.SetDeepDegree(0);
        i = 0;
        for (; i < root.GetNextCount(); ++i)
        {
            temp = this.GetCpData(root.GetNextPointId(i));
            if (temp == null)
                continue;
            RecursiveCaculateDeep(1, temp, root);
        }

        // Lap length is the minimum, over the root's next nodes, of the straight distance from the
        // root plus that node's rest distance. For example, a next node 10 away with rest distance
        // 90 gives 100. With no usable next node the value stays 999999.
        this.mLapLength = 999999f;
        i = 0;
        for (; i < root.GetNextCount(); ++i)
        {
            temp = this.GetCpData(root.GetNextPointId(i));
            if (temp == null)
                continue;
            float val = (root.GetPoint() - temp.GetPoint()).magnitude + temp.GetRestDistance();
            this.mLapLength = val >= this.mLapLength ? this.mLapLength : val;
        }
    }

    /// <summary>
    /// Each visit sets target's rest distance to base's rest distance plus the straight distance
    /// between them, keeping the larger value. A checkpoint reached by several paths therefore ends
    /// with the longest one. For example, B lying 10 before the root gets 10, and C lying 5 before
    /// B gets 15. The recursion stops at the root, at a missing id, or at a checkpoint with no prev
    /// links; deep is passed along but never read.
    /// </summary>
    private void RecursiveCaculateRestDistance(int deep, CheckPoint target, CheckPoint @base, CheckPoint root)
    {
        if (target == null)
            return;
        if (target == root)
            return;
        if (@base == null)
            return;

        float dis = (target.GetPoint() - @base.GetPoint()).magnitude + @base.GetRestDistance();
        if (dis > target.GetRestDistance())
            target.SetRestDistance(dis);

        int i = 0;
        CheckPoint temp;
        for (; i < target.GetPrevCount(); ++i)
        {
            temp = this.GetCpData(target.GetPrevPointId(i));
            if (temp == null)
                continue;
            RecursiveCaculateRestDistance(deep + 1, temp, target, root);
        }
    }

    /// <summary>
    /// Depth is the hop count from the root along next links. A checkpoint reached by several paths
    /// keeps the depth of the last path walked, not the smallest.
    /// </summary>
    private void RecursiveCaculateDeep(int deep, CheckPoint target, CheckPoint root)
    {
        if (target == null)
            return;
        if (target == root)
            return;

        target.SetDeepDegree(deep);
        for (int i = 0; i < target.GetNextCount(); ++i)
        {
            CheckPoint temp = this.GetCpData(target.GetNextPointId(i));
            if (temp == null)
                continue;
            RecursiveCaculateDeep(deep + 1, temp, root);
        }
    }

    public virtual StartPoint[] GetStartpointList()
    {
        return this.mStartPointList;
    }

    public virtual StartPoint GetSpData(int id)
    {
        return (this.mStartPointList != null
               && id >= 0
               && id < this.mStartPointList.Length)
               ? this.mStartPointList[id] : null;
    }

    public virtual CheckPoint[] GetCheckpointList()
    {
        return this.mCheckPointList;
    }

    public virtual CheckPoint GetCpData(int id)
    {
        return (this.mCheckPointList != null
               && id >= 0
               && id < this.mCheckPointList.Length)
               ? this.mCheckPointList[id] : null;
    }

    public virtual int GetCpCount()
    {
        return (this.mCheckPointList == null) ? 0 : this.mCheckPointList.Length;
    }

    // 检查是否passer了一圈
    public virtual bool IsLapCheckPointsAllPassed(HashSet<int> allPassedCheckPointID)
    {
        // True when some chain of next links starting at checkpoint 0 returns to 0 while passing
        // only through ids in the set. With links 0→1→2→0, the set {1,2} gives true and the set
        // {1} gives false.
        if (mCheckPointList.Length <= 0)
            return false;

        CheckPoint nextNode = this.GetCpData(0);
        if (null == nextNode)
            return false;

        for (int i = 0; i < nextNode.mNextPoint.Length; ++i)
        {
            // next will be root, root will not be inside
            if (this._RecursiveLapPassedCheck(nextNode.mNextPoint[i], allPassedCheckPointID, 1))
                return true;
        }

        return false;
    }

    private bool _RecursiveLapPassedCheck(int cpId, HashSet<int> allPassedCheckPointID, int deepCheck)
    {
        // Caps recursion at 1000 levels, so a cycle of passed ids that never reaches 0 ends with
        // false.
        if (deepCheck > 1000)
            return false;

        // now it is back to start, done
        if (cpId == 0)
            return true;

        // has not passed
        if (!allPassedCheckPointID.Contains(cpId))
            return false;

        CheckPoint nextNode = this.GetCpData(cpId);
        if (null == nextNode)
            return false;

        for (int i = 0; i < nextNode.mNextPoint.Length; ++i)
        {
            // next will be root, root will not be inside
            if (this._RecursiveLapPassedCheck(nextNode.mNextPoint[i], allPassedCheckPointID, deepCheck + 1))
                return true;
        }

        return false;
    }

    public virtual LevelData GetLevelData()
    {
        return this.mLevelData;
    }

    public virtual float GetRaceLapLength()
    {
        return this.mLapLength;
    }

    /// <summary>
    /// Finds a position a given distance along the track from checkpoint id, following only the
    /// first next link (positive distance) or the first prev link (negative distance) of each
    /// checkpoint. A zero distance, a bad id, or a chain that ends before the distance is covered
    /// returns loc unchanged. The walk is capped at 500 steps.
    /// </summary>
    public virtual Vector3 GetLocationFromCheckPoint(int id, Vector3 loc, float distance)
    {
        Vector3 locAim = loc;
        int deepLimit = 0;  // 防止异常数据造成死循环，设置最大查找深度500
        float _distance = 0;
        float distanceToStart = 0;
        Vector3 prePos = loc;
        if (distance > 0)
        {
            CheckPoint cur = this.GetCpData(id);
            if (cur == null)
                return locAim;

            do
            {
                CheckPoint next = this.GetCpData(cur.GetNextPointId(0));
                if (null == next)
                {
                    break;
                }
                Vector3 dirVector = (next.mPoint - cur.mPoint);
                dirVector.Normalize();
                // Progress on each segment is the projection onto its direction, measured from loc
                // on the first segment, so sideways offset is ignored. For example, with cur
                // (0,0,0), next (10,0,0), loc (2,0,0) and distance 5, the step gains 8, which is
                // at least 5, so the result is (10,0,0) moved back 3 along the segment, giving
                // (7,0,0).
                _distance = Vector3.Dot((next.mPoint - prePos), dirVector);
                distanceToStart += _distance;
                if (distanceToStart >= distance)
                {
                    locAim = next.mPoint - dirVector * (distanceToStart - distance);
                    break;
                }
                cur = next;
                prePos = cur.mPoint;
                deepLimit++;
            }
            while (true && deepLimit < 500);
        }
        else if (distance < 0)
        {
            CheckPoint temp = this.GetCpData(id);
            if (temp == null)
                return locAim;

            // The backward walk starts at the checkpoint before id and projects from loc onto the
            // segment from there to its own prev. distanceToStart goes negative, and any overshoot
            // is taken back toward cur.
            CheckPoint cur = this.GetCpData(temp.GetPrevPointId(0));
            if (cur == null)
                return locAim;

            do
            {
                CheckPoint prev = this.GetCpData(cur.GetPrevPointId(0));
                if (null == prev)
                {
                    break;
                }
                Vector3 dirVector = (prev.mPoint - cur.mPoint);
                dirVector.Normalize();
                _distance = Vector3.Dot((prev.mPoint - prePos), dirVector);
                distanceToStart -= _distance;
                if (distanceToStart <= distance)
                {
                    locAim = prev.mPoint - dirVector * (distance - distanceToStart);
                    break;
                }
                cur = prev;
                prePos = cur.mPoint;
                deepLimit++;
            }
            while (true && deepLimit < 500);
        }

        return locAim;
    }

    public virtual void ExtractSmallMapData()
    {
        // The small-map positions change only when both marker objects exist under "/Map"+mID;
        // otherwise the defaults of zero and one stay.
        GameObject centerObj = GameObject.Find("/Map" + mID + "/map/center");
        if (!centerObj)
            return;
        GameObject leftTopObj = GameObject.Find("/Map" + mID + "/map/lefttop");
        if (!leftTopObj)
            return;
        mSmallMapCenter = centerObj.transform.position;
        mSmallMapLeftTop = leftTopObj.transform.position;
    }

    public virtual Vector3 GetSmallMapCenter()
    {
        return mSmallMapCenter;
    }

    public virtual Vector3 GetSmallMapLeftTop()
    {
        return mSmallMapLeftTop;
    }
}

/**
 * @brief race data
 */
[System.SerializableAttribute]
public class Race
{
    //! total lap of a race
    private int mTotalLap;

    //! current time
    private float mCurTime;

    /// <summary>
    /// Elapsed time grows only through Update and returns to zero only through ResetTime; the total
    /// lap count is stored as given, with no check.
    /// </summary>
    public Race()
    {
        mTotalLap = 0;
        mCurTime = 0;
    }

    /**
    * @brief get total lap
    *
    * @return total lap
    */
    public virtual int GetTotalLap()
    {
        return this.mTotalLap;
    }

    /**
    * @brief set total lap
    *
    * @param val
    */
    public virtual void SetTotalLap(int val)
    {
        this.mTotalLap = val;
    }

    /**
    * @brief get current time
    *
    * @return current time
    */
    public virtual float GetCurrentTime()
    {
        return this.mCurTime;
    }

    /**
    * @brief update current time
    *
    * @param detalTime  
    */
    public virtual void Update(float detalTime)
    {
        this.mCurTime += detalTime;
    }

    /**
    * @brief reset current time
    */
    public virtual void ResetTime()
    {
        this.mCurTime = 0;
    }
}
