/*
 * Plain record of one start position: an id, a name, a point and a normal, filled in by
 * StartPointReader.
 */
using UnityEngine;

[System.Serializable]
public class StartPoint{
    
    public int mID;
    public string mName;
    
    public Vector3 mPoint;
    public Vector3 mNormal;
    
    public StartPoint(){}
    
    public virtual Vector3 GetPoint(){ return mPoint; }
    public virtual Vector3 GetNormal(){ return mNormal; }

    public virtual void Main(){}
}
