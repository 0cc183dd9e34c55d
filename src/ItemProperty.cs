/*
 * Inspector settings for an item: reborn time (default 15), speed and an extra integer.
 */
using UnityEngine;

[System.Serializable]
public class ItemProperty : MonoBehaviour{
    
    public float rebornTime = 15;
    public float Speed;
    public int extra;
    
    public virtual void Main(){}
}
