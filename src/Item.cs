/*
 * Wraps a pickup object loaded from Resources under "Items/" plus a name, gives it a trigger
 * collider and tracks whether it is shown. Init loads and sets up the object. Show activates or
 * deactivates it together with its children. Update runs a respawn timer that calls Show(true)
 * each time rebornTime elapses, unless rebornTime is -1. Init must succeed before GetGameObjectPos
 * is called, because that method reads mItem directly.
 */
using UnityEngine;

[System.Serializable]
public class Item{
	
	readonly string SPHERE_COLLIDER = "SphereCollider";					//球体碰撞盒
	readonly string BOX_COLLIDER = "BoxCollider";						//box碰撞盒
	protected readonly string  ITEM_PATH = "Items/";                       //存放path
	
	protected SphereCollider	mSphere;								//判断碰撞的球
	protected BoxCollider		mBox;
	protected GameObject		mItem;                                    //存放nitro的物体
	protected Vector3			Pos;
	
	protected Transform		mTransform;									//item的Transform
	protected bool			mAlive;										//物体是否存在
	protected float			timePass;
	protected int			mIndex;
	protected float			rebornTime;									//重生需要的时间
	protected int			extraInfo;								//附加信息，比如判断火箭和别的物品还要判断是追上去的火箭还是打上去的火箭
	
	public bool		IsOpenAdd ;

	//************************	Public functions	*************************//
	public Item(){
		IsOpenAdd = true;	
	}
	
	public virtual void Init(string name)                             
	{
		mItem = ObjectLoader.LoadGameObject(ITEM_PATH + name);        //加载resource的物体
		// A failed load leaves mItem null. The rest of setup is then skipped and mAlive stays
		// false, so IsGameObjectActive returns false.
		if( mItem){
			if(name=="FireWall")
				mBox = mItem.AddComponent(BOX_COLLIDER) as BoxCollider;
			else
				mSphere = mItem.AddComponent(SPHERE_COLLIDER) as SphereCollider;		//添加碰撞
			if(mSphere){
				mSphere.isTrigger = true;
				mSphere.radius = 1.0f;
			}
			
			if(mBox){
				// The trigger box has zero extent along local x, 7 along y and 12 along z.
				mBox.size = new Vector3(0.0f,7.0f,12.0f);
				mBox.isTrigger = true;
			}
			
			mTransform = mItem.transform;
			mAlive = true;
			mItem.layer = 9;						//记下为物体layer
		}
	}

    public virtual void SetPos(Vector3 pos){ Pos = pos; }                     //设置位置
	
	public virtual UnityEngine.Vector3 GetGameObjectPos()
	{
		return ( mItem.transform.position );
	}

    public virtual void SetRebornTime(float time) { rebornTime = time; }              //设置重生时间
	
    public virtual GameObject GetmItem(){ return mItem; }

    public virtual void Update(float deltaTime)
    {
        // The timer runs whether the item is hidden or shown, and it resets only when it fires. If
        // rebornTime is left at its default of 0, every call fires.
        timePass += deltaTime;                                              //时间流逝
        if (rebornTime != -1 && timePass >= rebornTime)
        {
            timePass = 0.0f;
            Show(true);
        }
    }

    public virtual void Release()
    {
        if (mSphere)
            mSphere = null;
        if (mTransform)
            mTransform = null;
        if (mItem)
        {
            GameObject.Destroy(mItem);
            mItem = null;
        }
    }

    public virtual void Show(bool alive)
    {
        mAlive = alive;
        if (mItem)
            mItem.SetActiveRecursively(mAlive);
    }

    public virtual bool IsGameObjectActive()
    {
        // Unity's object truth test is false for a destroyed object, so this needs both a live
        // object and the shown flag.
        return mItem && mAlive;
    }

    public virtual int GetExtraInfo() { return extraInfo; }

    public virtual void Main(){}
}
