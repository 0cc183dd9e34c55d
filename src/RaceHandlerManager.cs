/*
 * Tracks each player's race progress every frame between BeginRace and EndRace: checkpoint
 * crossings, laps and lap times, distance still to run, and wrong-way driving. Each tick, a
 * player's RaceInfo holds watched checkpoints, which are the current one plus neighbours up to
 * mMaxSearchDeep steps forward and back, together with the side of each checkpoint plane the
 * player was on. The next tick compares the side now with that record to classify forward or
 * backward passes. Those passes move the current checkpoint and fill the lap's passed set. A
 * forward pass of checkpoint 0 with the set complete flags a lap, which UpdateLap then counts.
 * Events go to the listener given to ReadyNewRace.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RaceHandlerManager{

    /// <summary>
    /// The speed a player must exceed, while both moving and facing against the current
    /// checkpoint's normal, for wrong-way time to build up.
    /// </summary>
    public const float REVERSE_LIMIT_SPEED = 10.0f;
    /// <summary>
    /// Used as the initial rest distance of every RaceInfo.
    /// </summary>
    public const float MAX_REST_DISTANCE = 99999.0f;
    /// <summary>
    /// With a value of 1, only checkpoints directly linked to the current one are watched or
    /// verified. Each recursion starts at depth 1 and returns once it goes beyond this value.
    /// </summary>
    int mMaxSearchDeep;
    /// <summary>
    /// Accumulated wrong-way time after which the player is put back at a checkpoint.
    /// </summary>
    float mReverseTimeLimit;
    bool mIsBeginRace;
    INotifyRaceHander mNotify;
    float mViewMirrorDetectionDuration;
    float mViewMirrorDetectionTime;
    float mViewMirrorShowDistance;

    public RaceHandlerManager()
    {
        mMaxSearchDeep = 1;
        mReverseTimeLimit = 3.0f;
        mViewMirrorDetectionDuration = 0.5f;
        mViewMirrorShowDistance = 8.0f;
    }

    public virtual void ReadyNewRace(INotifyRaceHander notify){
        mIsBeginRace = false;
        mNotify = notify;
    }
    
    public virtual void BeginRace(){
        mIsBeginRace = true;
    }

    public virtual bool IsBeginRace(){
        return mIsBeginRace;
    }

    public virtual void EndRace()
    {
        mIsBeginRace = false;
    }

    public virtual void InitAllPlayerRace(){
        // Resets every non-null player's lap state and seeds its watched checkpoints. This should
        // run before the first Update so that there are earlier sides to compare against.
        NPC[] allPlayers = G.PlayerMgr.GetAllPlayerArray();
        if (allPlayers != null)
        {
            foreach (NPC p in allPlayers)
            {
                if (p != null)
                    InitPlayerRace(p);
            }
        }
    }
    
    public virtual void Update(float deltaTime) {
        if (!mIsBeginRace)
            return;
        Level level = G.LevelMgr.GetCurrentLevel();
        if (level == null)
            return;
        Race race = G.RaceMgr.GetRace();
        if (race == null)
            return;
        NPC[] allPlayers = G.PlayerMgr.GetAllPlayerArray();
        if (allPlayers != null)
        {
            for (int i = 0; i < allPlayers.Length; ++i)
                if(allPlayers[i] != null)
                    UpdatePlayerRaceInfo(allPlayers[i], level, race, deltaTime);
        }
        // The timer is reset to 0 rather than reduced by the interval, so any overshoot past 0.5
        // is dropped.
        mViewMirrorDetectionTime += deltaTime;
        if (mViewMirrorDetectionTime >= mViewMirrorDetectionDuration)
        {
            mViewMirrorDetectionTime = 0;
            CheckViewMirror();
        }
    }

    void CheckViewMirror()
    {
    }

    public virtual void InitPlayerRace(NPC player)
    {
        if (player == null)
            return;
        Level currentLevel = G.LevelMgr.GetCurrentLevel();
        if (currentLevel == null)
            return;
        player.SetRaceCurrentLap(0);
        player.SetRaceCurrentLapTime(0.0f);
        // The first finished lap is compared against 5999.99, so it becomes the best lap unless it
        // took longer than that.
        player.SetRaceBestLapTime(5999.99f);
        player.SetRaceIsFinished(false, 0.0f);
        player.SetRaceCurrentCheckPoint(0);
        // Seeds the watched checkpoints and their current sides. Without this, the first tick
        // would find no statuses and detect no crossing.
        AssumePossibleCheckPoints(player, currentLevel);
    }
    
    public virtual void UpdatePlayerRaceInfo(NPC player, Level level, Race race, float deltaTime){
        if (player == null)
            return;
        if (player.GetRaceIsFinished())
            return;
        if (level == null)
            return;
        if (race == null)
            return;
        // Checkpoints are handled first because they set the new-lap flag that UpdateLap reads in
        // the same tick, and the current checkpoint that the distance and wrong-way checks use.
        UpdateCheckPoint(deltaTime, player, level);
        UpdateLap(deltaTime, player, race);
        UpdateRestDistance(deltaTime, player, level, race);
        CheckReverseMotion(deltaTime, player, level, race);
    }

    /// <summary>
    /// Manual respawn: hides the wrong-way tip, moves the player to its highest-depth passed
    /// checkpoint and restarts the wrong-way timer.
    /// </summary>
    public virtual void ResetPlayer(NPC player)
    {
        Level level = G.LevelMgr.GetCurrentLevel();
        if (level == null)
            return;
        if (mNotify != null)
            mNotify.OnRaceHideReverseTip(player);
        ResetToCheckPoint(player, level);
        player.GetRaceInfo().SetReverseElapsedTime(0.0f);
    }

    void UpdateCheckPoint(float deltaTime, NPC player, Level level)
    {
        // The order matters. Pass states are classified from last tick's sides, verified, and
        // applied to lap state. Only then is the watched set cleared and rebuilt from the current
        // position for the next tick.
        UpdatePossibleCPStatus(player, level);
        VerifyPassedCheckPoints(player, level);
        CheckBeginLap(player, level);
        CheckNewLap(player, level);
        AssumePossibleCheckPoints(player, level);
    }

    void AssumePossibleCheckPoints(NPC player, Level level)
    {
        // An id reached by two paths overwrites its earlier dictionary entry, so each checkpoint
        // is watched once.
        player.GetRaceInfo().ClearTickPossibleCPStatus();
        int curCPID = player.GetRaceInfo().GetCurCheckPointID();
        CheckPoint curCP = level.GetCpData(curCPID);
        if (curCP == null)
            return;
        CheckPointStatus curCPStatus = new CheckPointStatus();
        curCPStatus.mPrevFront = curCP.IsInFrontSide(player.GetPosition());
        player.GetRaceInfo().AddTickPossibleCPStatus(curCPID, curCPStatus);
        // Example: with mMaxSearchDeep 1 and current checkpoint 5, whose next is 6 and previous is
        // 4, the watched set becomes 5, 6 and 4. Checkpoint 6's own next would be at depth 2 and
        // is rejected.
        for (int i = 0; i < curCP.GetNextCount(); ++i )
            _RecursiveAssumeNext(player, level, curCP.GetNextPointId(i), 1);
        for (int i = 0; i < curCP.GetPrevCount(); ++i )
            _RecursiveAssumePrev(player, level, curCP.GetPrevPointId(i), 1);
    }
    
    void _RecursiveAssumeNext(NPC player, Level level, int thisCPId, int deep){
        if (deep > mMaxSearchDeep)
            return;
        CheckPoint cp = level.GetCpData(thisCPId);
        if (cp == null)
            return;
        CheckPointStatus cpStatus = new CheckPointStatus();
        cpStatus.mPrevFront = cp.IsInFrontSide(player.GetPosition());
        player.GetRaceInfo().AddTickPossibleCPStatus(thisCPId, cpStatus);
        for (int i = 0; i < cp.GetNextCount(); ++i )
            _RecursiveAssumeNext(player, level, cp.GetNextPointId(i), deep + 1);
    }

    void _RecursiveAssumePrev(NPC player, Level level, int thisCPId, int deep)
    {
        if (deep > mMaxSearchDeep)
            return;
        CheckPoint cp = level.GetCpData(thisCPId);
        if (cp == null)
            return;
        CheckPointStatus cpStatus = new CheckPointStatus();
        cpStatus.mPrevFront = cp.IsInFrontSide(player.GetPosition());
        player.GetRaceInfo().AddTickPossibleCPStatus(thisCPId, cpStatus);
        for (int i = 0; i < cp.GetPrevCount(); ++i )
            _RecursiveAssumePrev(player, level, cp.GetPrevPointId(i), deep + 1);
    }

    void UpdatePossibleCPStatus(NPC player, Level level)
    {
        Dictionary<int, CheckPointStatus> cpStatus = player.GetRaceInfo().GetTickPossibleCPStatusList();
        // Status objects are changed in place through the enumerator. The dictionary itself is not
        // modified, so the iteration stays valid.
        Dictionary<int, CheckPointStatus>.Enumerator it = cpStatus.GetEnumerator();
        while (it.MoveNext())
        {
            CheckPoint curCP = level.GetCpData(it.Current.Key);
            if (curCP == null)
                continue;
            it.Current.Value.mCurFront = curCP.IsInFrontSide(player.GetPosition());
            // Back side last tick and front side now is a forward pass, front to back is a
            // backward pass, and the same side is no pass.
            if (it.Current.Value.mPrevFront == it.Current.Value.mCurFront)
                it.Current.Value.mPassStatus = ECpPassStatus.NoPass;
            else if (!it.Current.Value.mPrevFront && it.Current.Value.mCurFront)
                it.Current.Value.mPassStatus = ECpPassStatus.PositivePass;
            else
                it.Current.Value.mPassStatus = ECpPassStatus.NegativePass;
        }
    }

    void VerifyPassedCheckPoints(NPC player, Level level)
    {
        // The tick pass list is emptied first, so GetLastPassCPId below sees only passes recorded
        // in this call, or -1 if there are none.
        player.GetRaceInfo().ClearTickPassCP();
        int curCPID = player.GetRaceInfo().GetCurCheckPointID();
        CheckPoint curCP = level.GetCpData(curCPID);
        if (curCP == null)
            return;
        CheckPointStatus curCPStatus = player.GetRaceInfo().GetTickPossibleCPStatus(curCPID);
        if (curCPStatus != null)
        {
            // On a backward crossing of the current checkpoint, this records it and any preceding
            // checkpoints also crossed backward. It then steps the current checkpoint back to a
            // predecessor of the last one recorded, preferring one already passed this lap.
            // Example: crossing 5 backward when its only predecessor 4 is not crossed gives the
            // list [5], and 4 becomes current.
            if (curCPStatus.mPassStatus == ECpPassStatus.NegativePass)
            {
                player.GetRaceInfo().AddTickPassCP(curCPID);
                for (int i = 0; i < curCP.GetPrevCount(); ++i)
                    _RecursiveVerifyPassedPrevCheckPoints(player, level, curCP.GetPrevPointId(i), 1);
                int lastPassedCPId = player.GetRaceInfo().GetLastPassCPId();
                if (lastPassedCPId != -1)
                {
                    CheckPoint lastPassedCP = level.GetCpData(lastPassedCPId);
                    if (lastPassedCP != null)
                    {
                        // A checkpoint without predecessors leaves the current checkpoint
                        // unchanged.
                        if (lastPassedCP.GetPrevCount() > 0)
                        {
                            bool noPrevPassed = true;
                            for (int i = 0; i < lastPassedCP.GetPrevCount(); ++i)
                                if (player.GetRaceInfo().IsLapPassedCP(lastPassedCP.GetPrevPointId(i)))
                                {
                                    player.SetRaceCurrentCheckPoint(lastPassedCP.GetPrevPointId(i));
                                    noPrevPassed = false;
                                    break;
                                }
                            if (noPrevPassed)
                                player.SetRaceCurrentCheckPoint(lastPassedCP.GetPrevPointId(0));
                        }           
                    }
                }
            }
            else
            {
                // When there is no backward pass at the current checkpoint, this walks forward
                // through checkpoints crossed forward and makes the last one recorded current.
                // Example: with current 5 and its next checkpoint 6 crossed forward, the list is
                // [6] and 6 becomes current. If there is no forward pass, the current checkpoint
                // stays as it is.
                for (int i = 0; i < curCP.GetNextCount(); ++i)
                    _RecursiveVerifyPassedNextCheckPoints(player, level, curCP.GetNextPointId(i), 1);
                int lastPassedCPId = player.GetRaceInfo().GetLastPassCPId();
                if (lastPassedCPId != -1)
                    player.SetRaceCurrentCheckPoint(lastPassedCPId);
            }
        }
    }

    void _RecursiveVerifyPassedNextCheckPoints(NPC player, Level level, int thisCPId, int deep)
    {
        if (deep > mMaxSearchDeep)
            return;
        CheckPoint cp = level.GetCpData(thisCPId);
        if (cp == null)
            return;
        CheckPointStatus cpStatus = player.GetRaceInfo().GetTickPossibleCPStatus(thisCPId);
        if (cpStatus != null)
        {
            // Only a forward pass continues the chain. Only checkpoints in this tick's watched set
            // have a status, so the walk never leaves that set.
            if (cpStatus.mPassStatus == ECpPassStatus.PositivePass)
            {
                player.GetRaceInfo().AddTickPassCP(thisCPId);
                for (int i = 0; i < cp.GetNextCount(); ++i)
                    _RecursiveVerifyPassedNextCheckPoints(player, level, cp.GetNextPointId(i), deep + 1);
            }
        }
    }

    void _RecursiveVerifyPassedPrevCheckPoints(NPC player, Level level, int thisCPId, int deep)
    {
        if (deep > mMaxSearchDeep)
            return;
        CheckPoint cp = level.GetCpData(thisCPId);
        if (cp == null)
            return;
        CheckPointStatus cpStatus = player.GetRaceInfo().GetTickPossibleCPStatus(thisCPId);
        if (cpStatus != null)
        {
            // This mirrors the forward walk: only backward passes are recorded and followed.
            if (cpStatus.mPassStatus == ECpPassStatus.NegativePass)
            {
                player.GetRaceInfo().AddTickPassCP(thisCPId);
                for (int i = 0; i < cp.GetPrevCount(); ++i)
                    _RecursiveVerifyPassedPrevCheckPoints(player, level, cp.GetPrevPointId(i), deep + 1);
            }
        }
    }

    public virtual void UpdateLap(float deltaTime, NPC player, Race race)
    {
        // Lap time grows every tick until the player finishes, since finished players skip this
        // method.
        player.SetRaceCurrentLapTime(player.GetRaceInfo().mCurLapTime + deltaTime);
        if (player.GetRaceInfo().IsNewLap())
        {
            bool notifyFinish = false;
            // The lap counter counts completed laps; the lap that would bring it to the race's
            // total finishes the race instead.
            if (player.GetRaceInfo().GetCurLap() + 1 < race.GetTotalLap())
                player.SetRaceCurrentLap(player.GetRaceInfo().mCurLap + 1);
            else
            {
                // With a total of 3 laps, the start crossing makes the counter 1 and the next
                // flagged lap makes it 2. The flagged lap after that finishes the race, because 2
                // + 1 is not below 3.
                player.SetRaceIsFinished(true, race.GetCurrentTime());
                notifyFinish = true;
            }
            // The finishing lap is also checked for best lap time before the lap timer resets.
            if (player.GetRaceInfo().mCurLapTime < player.GetRaceInfo().mBestLapTime)
                player.SetRaceBestLapTime(player.GetRaceInfo().mCurLapTime);
            if (mNotify != null)
            {
                // The final lap only finishes; it starts no new lap.
                if (notifyFinish)
                    mNotify.OnRaceFinish(player);
                else
                    mNotify.OnRaceNewLap(player);
            }
            // Clearing the flag here keeps the same lap from being counted again on the next tick.
            player.SetRaceCurrentLapTime(0.0f);
            player.GetRaceInfo().SetNewLap(false);
        }
    }

    public virtual void CheckBeginLap(NPC player, Level level)
    {
        // Runs only before the first lap has begun, that is, at lap 0 with the begin flag not set.
        if (player.GetRaceInfo().IsBeginLap())
            return;
        if (player.GetRaceInfo().GetCurLap() != 0)
            return;
        CheckPointStatus cp0Status = player.GetRaceInfo().GetTickPossibleCPStatus(0);
        if (cp0Status != null)
        {
            // The first forward crossing of checkpoint 0 starts lap 1 and sends a new-lap event.
            if (cp0Status.mPassStatus == ECpPassStatus.PositivePass)
            {
                player.SetRaceCurrentLap(player.GetRaceInfo().mCurLap + 1);
                player.GetRaceInfo().SetBeginLap(true);
                if (mNotify != null)
                    mNotify.OnRaceNewLap(player);
            }
        }
    }

    public virtual void CheckNewLap(NPC player, Level level)
    {
        int curPassedCPId = 0;
        CheckPointStatus curPassedCPStatus = null;
        List<int> tickPassCP = player.GetRaceInfo().GetTickPassCPList();
        // Applies this tick's passes to the lap set. A forward pass adds the checkpoint and a
        // backward pass removes it, so reversing through a checkpoint takes back its credit.
        for (int i = 0; i < tickPassCP.Count; ++i)
        {
            curPassedCPId = tickPassCP[i];
            curPassedCPStatus = player.GetRaceInfo().GetTickPossibleCPStatus(curPassedCPId);
            if (curPassedCPStatus != null)
            {
                if (curPassedCPStatus.mPassStatus == ECpPassStatus.PositivePass)
                    player.GetRaceInfo().AddLapPassedCP(curPassedCPId);
                else if (curPassedCPStatus.mPassStatus == ECpPassStatus.NegativePass)
                    player.GetRaceInfo().RemoveLapPassedCP(curPassedCPId);
            }
        }
        curPassedCPStatus = player.GetRaceInfo().GetTickPossibleCPStatus(0);
        if (curPassedCPStatus != null)
        {
            if(curPassedCPStatus.mPassStatus == ECpPassStatus.PositivePass)
            {
                // A lap counts only when checkpoint 0 is crossed forward and the level reports all
                // lap checkpoints in the passed set. The set is then emptied for the next lap.
                if (level.IsLapCheckPointsAllPassed(player.GetRaceInfo().GetLapPassedCPList()))
                {
                    player.GetRaceInfo().SetNewLap(true);
                    player.GetRaceInfo().ClearLapPassedCP();
                }            
            }
        }
    }

    void UpdateRestDistance(float deltaTime, NPC player, Level level, Race race)
    {
        CheckPoint curCP = level.GetCpData(player.GetRaceInfo().GetCurCheckPointID());
        if (curCP == null)
            return;
        float restDist = 0;
        for (int i = 0; i < curCP.GetNextCount(); ++i)
        {
            CheckPoint nextPoint = level.GetCpData(curCP.GetNextPointId(i));
            if (nextPoint == null)
                continue;
            float dist = nextPoint.GetDistance(player.GetPosition()) + nextPoint.GetRestDistance()
                + (race.GetTotalLap() - player.GetRaceInfo().GetCurLap()) * level.GetRaceLapLength();
            // Keeps the largest estimate over the branches after the current checkpoint, and 0 if
            // there are none. Example: 20 to the next checkpoint, 300 rest from it, 3 total laps,
            // current lap 1 and lap length 1000 give 20 + 300 + 2 × 1000 = 2320.
            restDist = dist <= restDist ? restDist : dist;
        }
        player.GetRaceInfo().SetRestDistance(restDist);
    }

    void CheckReverseMotion(float deltaTime, NPC player, Level level, Race race)
    {
        CheckPoint curCP = level.GetCpData(player.GetRaceInfo().GetCurCheckPointID());
        if (curCP == null)
            return;
        Vector3 velocity = player.GetVelocity();
        // Normalize leaves a near-zero velocity as zero, whose dot product is 0, so a stopped
        // player counts as moving forward.
        velocity.Normalize();
        Vector3 direct = player.GetDirect();
        Vector3 cpNormal = curCP.GetNormal();
        if (Vector3.Dot(velocity, cpNormal) >= 0)
        {
            player.GetRaceInfo().SetReverseElapsedTime(0.0f);
            if (mNotify != null)
                mNotify.OnRaceHideReverseTip(player);
        }
        else
        {
            // Moving backward while facing along the normal also clears the wrong-way state.
            if (Vector3.Dot(direct, cpNormal) >= 0)
            {
                player.GetRaceInfo().SetReverseElapsedTime(0.0f);
                if (mNotify != null)
                    mNotify.OnRaceHideReverseTip(player);
            }
            else
            {
                float speed = player.GetNowSpeed();
                // Fast wrong-way driving shows the tip every tick and accumulates time. Once the
                // time reaches mReverseTimeLimit, the player is reset and the timer restarts.
                if (speed > REVERSE_LIMIT_SPEED)
                {
                    if (mNotify != null)
                        mNotify.OnRaceShowReverseTip(player);

                    player.GetRaceInfo().SetReverseElapsedTime(player.GetRaceInfo().GetReverseElapsedTime() + deltaTime);
                    if (player.GetRaceInfo().GetReverseElapsedTime() >= mReverseTimeLimit)
                    {
                        ResetToCheckPoint(player, level);
                        player.GetRaceInfo().SetReverseElapsedTime(0.0f);
                    }
                }
                else
                {
                    // Slow wrong-way driving clears only a running timer, so the hide event is not
                    // sent every tick.
                    if (player.GetRaceInfo().GetReverseElapsedTime() > 0)
                    {
                        player.GetRaceInfo().SetReverseElapsedTime(0.0f);
                        if (mNotify != null)
                            mNotify.OnRaceHideReverseTip(player);
                    }
                }
            }
        }
    }

    void ResetToCheckPoint(NPC player, Level level)
    {
        if (player == null)
            return;
        if (level == null)
            return;
        // Falls back to checkpoint 0 when the lap set is empty or no passed checkpoint has a depth
        // above 0. On ties, the first one found in set order is kept.
        int resetCPId = 0;
        int deepDeg = 0;
        HashSet<int> lapPassedCP = player.GetRaceInfo().GetLapPassedCPList();
        HashSet<int>.Enumerator it = lapPassedCP.GetEnumerator();
        CheckPoint curCP = null;
        while (it.MoveNext())
        {
            curCP = level.GetCpData(it.Current);
            if (curCP == null)
                continue;
            if (curCP.GetDeepDegree() > deepDeg)
            {
                deepDeg = curCP.GetDeepDegree();
                resetCPId = it.Current;
            }
        }
        CheckPoint resetCP = level.GetCpData(resetCPId);
        if (resetCP == null)
            return;
        Vector3 cpNormal = resetCP.GetNormal();
        // The current checkpoint is set before notifying, so the listener sees the reset id.
        player.SetRaceCurrentCheckPoint(resetCPId);
        if (mNotify != null)
            mNotify.OnRaceResetCheckpoint(player);
        // Clears this frame's passes and re-seeds the watched set at the new position, so the
        // teleport is not seen as a crossing next frame.
        player.GetRaceInfo().ClearTickPassCP();
        AssumePossibleCheckPoints(player, level);
    }

    public virtual void Main()
    {
    }
}
