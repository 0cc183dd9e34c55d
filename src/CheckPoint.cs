using System;
using UnityEngine;

/**
 * @brief check point status class
 */
[System.SerializableAttribute]
public class CheckPointStatus
{
    //! previous check point is in front of side ?
    public bool mPrevFront;

    //! current check point is in front of side ?
    public bool mCurFront;

    //! the status of the pass
    public ECpPassStatus mPassStatus;

    /// <summary>
    /// A new status starts with both sides false and no pass recorded.
    /// </summary>
    public CheckPointStatus()
    {
        mPrevFront = false;
        mCurFront = false;
        mPassStatus = ECpPassStatus.NoPass;
    }
}

//! data container of checkpoint type
[System.SerializableAttribute]
public class CheckPoint
{
    //! check point id
    public int mID;

    //! check point name
    public string mName;

    //! position
    public Vector3 mPoint;

    //! normal vector
    public Vector3 mNormal;

    //! pervious check points
    public int[] mPrevPoint;	// previous passage

    //! next check points
    public int[] mNextPoint;	// next passage

    //! the rest of distance
    public float mRestDistance;	// the rest of distance

    //! the deep degree of passage
    public int mDeepDegree;		// the deep degree of passage

    /// <summary>
    /// mPrevPoint and mNextPoint stay null here. The reader fills them, and Clone and the count
    /// getters use them without a null check.
    /// </summary>
    public CheckPoint()
    {
        mPoint = Vector3.zero;
        mNormal = Vector3.forward;
        mRestDistance = 0;
        mDeepDegree = 0;
    }

    /**
    * @brief deep copy
    *
    * @return the duplication
    */
    public virtual CheckPoint Clone()
    {
        CheckPoint dup = new CheckPoint();

        dup.mID = this.mID;
        dup.mName = this.mName;
        dup.mPoint = this.mPoint;
        dup.mNormal = this.mNormal;
        dup.mRestDistance = this.mRestDistance;
        dup.mDeepDegree = this.mDeepDegree;

        // When the source array is empty, the copy's field stays null instead of getting an empty
        // array.
        if (this.mPrevPoint.Length > 0)
        {
            dup.mPrevPoint = new int[this.mPrevPoint.Length];
            for (int i = 0; i < this.mPrevPoint.Length; ++i)
                dup.mPrevPoint[i] = this.mPrevPoint[i];
        }

        if (this.mNextPoint.Length > 0)
        {
            dup.mNextPoint = new int[this.mNextPoint.Length];
            for (int i = 0; i < this.mNextPoint.Length; ++i)
                dup.mNextPoint[i] = this.mNextPoint[i];
        }

        return dup;
    }

    /**
    * @brief get the passage position
    */
    public virtual Vector3 GetPoint()
    {
        return this.mPoint;
    }

    /**
    * @brief get the normal vector of the checkpoint
    *
    * @return normal vector
    */
    public virtual Vector3 GetNormal()
    {
        return this.mNormal;
    }

    /**
    * @brief get the rest of distance to car to the end of map
    *
    * @return the rest of distance
    */
    public virtual float GetRestDistance()
    {
        return this.mRestDistance;
    }

    /**
    * @brief set the rest of distance to car to the end of map
    *
    * @param dist
    */
    public virtual void SetRestDistance(float dist)
    {
        this.mRestDistance = dist;
    }

    /**
    * @brief get deep degree
    *
    * @return the value of deep degree
    */
    public virtual int GetDeepDegree()
    {
        return this.mDeepDegree;
    }

    /**
    * @brief set deep degree
    *
    * @param deep  deep degree
    */
    public virtual void SetDeepDegree(int deep)
    {
        this.mDeepDegree = deep;
    }

    /**
    * @brief check point is front of side (normal vector direction)
    * 判断当前点在传入点的前方
    *
    * @param point point
    *
    * @return front true, not in front false
    */
    public virtual bool IsInFrontSide(Vector3 point)
    {
        float dot;
        dot = Vector3.Dot(this.mNormal, (point - this.mPoint));

        return dot < 0 ? false : true;
    }

    /**
    * @brief get the count of the next check point 
    *
    * @return the count
    */
    public virtual int GetNextCount()
    {
        return this.mNextPoint.Length;
    }

    /**
    * @brief get next check point id
    *
    * @param index  the order
    *
    * @return next check point id
    */
    public virtual int GetNextPointId(int index)
    {
        return (this.mNextPoint != null
               && index >= 0
               && index < this.mNextPoint.Length)
               ? this.mNextPoint[index] : -1;
    }

    /**
    * @brief get the count of the pervious check point 
    *
    * @return the count
    */
    public virtual int GetPrevCount()
    {
        return this.mPrevPoint.Length;
    }

    /**
    * @brief get pervious check point id
    *
    * @param index  the order
    *
    * @return   pervious check point id
    */
    public virtual int GetPrevPointId(int index)
    {
        return (this.mPrevPoint != null
               && index >= 0
               && index < this.mPrevPoint.Length)
               ? this.mPrevPoint[index] : -1;
    }

    /**
    * @brief get the distance to point to the plane which is existed as passage
    *
    * @param point  point
    *
    * @return distance
    */
    public virtual float GetDistance(Vector3 point)
    {
        return Mathf.Abs(Vector3.Dot(this.mNormal, (point - this.mPoint)));
    }
}

/**
 * @brief generating check point data from elsavex data for debug
 */
[System.SerializableAttribute]
public class CheckPointChanger : MonoBehaviour
{
    public Transform thisTrack = null;
    public string mapName;

    /// <summary>
    /// Converts one map from the older format to the current one. It reads the resource through the
    /// older reader and writes it out in CheckPointWriter's format.
    /// </summary>
    public virtual void Start()
    {
        if (!thisTrack)
            return; 
        if (mapName.Length <= 0)
            return;

        // read old data
        CheckPointElsavexReader reader = new CheckPointElsavexReader();
        CheckPoint[] checkpoint = reader.Load("configs/checkpoints/" + mapName, thisTrack);
        reader.Close();

        // write beside the game's data, not to drive D:, which not every machine has
        CheckPointWriter writer = new CheckPointWriter();
        writer.Write(System.IO.Path.Combine(Application.dataPath, mapName + ".txt"), checkpoint);
        writer.Close();
    }
}
