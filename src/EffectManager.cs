/*
 * Tracks timed effects and time bombs in two dictionaries whose keys come from one shared id
 * counter. CreateLifeTimeEffect loads a prefab, places it and registers it. Each Update advances
 * the live entries and collects the dead or finished ones. It then terminates and removes those in
 * a second pass, so neither dictionary changes while it is being enumerated. OnChangeScene
 * terminates and clears both dictionaries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;

/// <summary>
/// Wraps a spawned GameObject with an optional lifetime. A mLifeTime of zero or less, such as the
/// default -1, means it never expires, because Update and IsDead both ignore the lifetime in that
/// case.
/// </summary>
[System.Serializable]
public class EffectObj{
	public int mID = 0;

	public UnityEngine.GameObject mNativeObj = null;

	public UnityEngine.Vector3 mLocalPosition = new Vector3();

	public UnityEngine.Quaternion mLocalRotation = new Quaternion();

	public UnityEngine.Vector3 mLocalScale = new Vector3();

	public float mLifeTime = -1;

	public float mCurrentLifeTime = 0f;

	public bool mMoveToTarget = false;

	public UnityEngine.Vector3 mTargetPosition = new Vector3();

	public float mMoveToTargetTime = 1;

	public float mCurrentMoveToTargetTime = 0;

	public virtual void Terminate ()
	{
			if( (mNativeObj))
			{
				// The object is detached before Destroy because Unity defers the actual
				// destruction to the end of the frame, and detaching takes it out of its parent's
				// hierarchy at once.
				mNativeObj.transform.parent = null;
				Object.Destroy( mNativeObj);
				mNativeObj = null;
			}
	}

	public virtual void Update (float deltaTime)
	{
			if( ( (this.mLifeTime) > (0) ) )
			{
				this.mCurrentLifeTime = ((float)(this.mCurrentLifeTime))+deltaTime;
			}
	}

	public virtual bool IsDead (){
			// Example: with mLifeTime 2 and ticks of 0.5, mCurrentLifeTime reaches 2 on the fourth
			// Update, and IsDead turns true.
			return ( ( ( (this).mLifeTime) > (0) ) && ( (this).mCurrentLifeTime>=(this).mLifeTime
				 ) );
	}
}
[System.Serializable]
public class EffectManager{
	public EffectManager (){
		mEffects = new  System.Collections.Generic.Dictionary<int, EffectObj>();
		mTimeBombs = new  System.Collections.Generic.Dictionary<int, TimeBomb>();
	}

	/// <summary>
	/// Loads the prefab and wraps it but does not register it, so callers add it to mEffects
	/// themselves, as CreateLifeTimeEffect does. The id is used up even when loading fails.
	/// </summary>
	public virtual EffectObj CreateEffect (object name){
			int newId = GenerateObjectId();
			// Ids only grow, so a clash here can only come from the counter wrapping past
			// int.MaxValue onto an id that is still live.
			if (mEffects.ContainsKey(newId))
			{
				Debug.Log("EffectManager: ID overflow!!");
				return null;
			}

			GameObject go = ObjectLoader.LoadGameObject( ((string)(name)));
			if( !go){
				Debug.LogError( ("EffectManager: can not create effect: "+name));
				return null;
			}
			EffectObj obj = new  EffectObj();
			obj.mID = newId;
			obj.mNativeObj = go;
			return obj;
	}

	public virtual int CreateLifeTimeEffect (string name, Vector3 pos, Vector3 normal, float lifeTime)
	{
			EffectObj eo = CreateEffect(name);
			if( eo!=null){
				eo.mNativeObj.transform.position = pos;
				eo.mNativeObj.transform.rotation = Vector3ToQuaternion(normal);
				eo.mLifeTime = lifeTime;
				mEffects.Add(eo.mID, eo);
				return eo.mID;
			}
			// 0 means failure. GenerateObjectId starts returning at 1, so 0 is never a real id
			// unless the counter wraps.
			return 0;
	}

	public virtual EffectObj GetEffect (int id){
			if (!mEffects.ContainsKey(id)) return null;
			return mEffects[id];
	}

	public virtual void OnChangeScene (){
			
				IEnumerator<KeyValuePair<int, EffectObj>> effectIter = mEffects.GetEnumerator();
				while(effectIter.MoveNext())
				{
					KeyValuePair<int, EffectObj> eo = effectIter.Current;
					eo.Value.Terminate();
				}
			
			mEffects.Clear();
			
				IEnumerator<KeyValuePair<int, TimeBomb>> bombIter = mTimeBombs.GetEnumerator();
				while(bombIter.MoveNext())
				{
					KeyValuePair<int, TimeBomb> tb = bombIter.Current;
					tb.Value.Terminate();
				}
			
			mTimeBombs.Clear();
	}

	public virtual void Update (float deltaTime){
			System.Collections.Generic.List<int> deadEffects = new  System.Collections.Generic.List<int>();
				IEnumerator<KeyValuePair<int, EffectObj>> effectIter = mEffects.GetEnumerator();
				while(effectIter.MoveNext())
				{
					KeyValuePair<int, EffectObj> eo = effectIter.Current;
					// A dead effect is not updated again and is terminated further down in the
					// same call.
					if( eo.Value.IsDead())
					{
						deadEffects.Add(eo.Key);
					}
					else
					{
						eo.Value.Update(deltaTime);
					}
				}
			// Removal waits until enumeration ends, because changing a Dictionary while
			// enumerating it throws InvalidOperationException.
			int i = 0;
			while( (i)<(deadEffects.Count)){
				int key = deadEffects[i];
				++i;
				// Skips any key that is already gone, which guards against a missing key.
				if (!mEffects.ContainsKey(key)) continue;
				mEffects[key].Terminate();
				mEffects.Remove(key);
			}
			System.Collections.Generic.List<int> deadBombs = new  System.Collections.Generic.List<int>();
				IEnumerator<KeyValuePair<int, TimeBomb>> bombIter = mTimeBombs.GetEnumerator();
				while(bombIter.MoveNext())
				{
					KeyValuePair<int, TimeBomb> tb = bombIter.Current;
					// Time bombs follow the same two-pass pattern: finished ones are collected
					// first and removed afterwards.
					if( tb.Value.IsFinished())
					{
						deadBombs.Add(tb.Key);
					}
					else
					{
						tb.Value.Update(deltaTime);
					}
				}
			i = 0;
			while( (i)<(deadBombs.Count)){
				int key = deadBombs[i];
				++i;
				if (!mTimeBombs.ContainsKey(key)) continue;
				mTimeBombs[key].Terminate();
				mTimeBombs.Remove(key);
			}
	}

	/// <summary>
	/// One counter serves both effects and time bombs, so their ids come from a single sequence: 1,
	/// 2, 3 and on.
	/// </summary>
	public virtual int GenerateObjectId (){
			mLastId = mLastId+1;
			return mLastId;
	}

	protected virtual Quaternion Vector3ToQuaternion (Vector3 vec){
			// Returns the rotation that turns the forward axis onto vec. For example, a normal of
			// (0,1,0) tilts the object's forward to point up.
			return Quaternion.FromToRotation(Vector3.forward, vec);
	}

	public virtual int CreateTimeBomb (int target)
	{
			int index = GenerateObjectId();
			// The returned id is the dictionary key, and it is what IsTimeBombExist and
			// GetTimeBome look up.
			TimeBomb tb = new  TimeBomb(target, 10.0f);
			mTimeBombs.Add(index, tb);
			// The race HUD's mini-map warns of the bomb on its carrier.
			UipScreenButton hud = G.UiMgr.GetUiPageOnly("UipScreenButton") as UipScreenButton;
			// The mini-map is marked only when the HUD page exists and is visible, so no marker is
			// set otherwise.
			if (hud && hud.IsVisible())
				hud.minMap.SetBomb(target);
			return index;
	}

	public virtual bool IsTimeBombExist (int id){
			return mTimeBombs.ContainsKey(id);
	}

	public virtual TimeBomb GetTimeBome (int id){
			// Indexing throws KeyNotFoundException for an unknown id, so call IsTimeBombExist
			// first.
			return ( (mTimeBombs[id])== (null) ) ? null : mTimeBombs[id];
	}

	public virtual void Main (){
			
	}

	private int mLastId = 0;

	private  System.Collections.Generic.Dictionary<int, EffectObj> mEffects = null;

	private  System.Collections.Generic.Dictionary<int, TimeBomb> mTimeBombs = null;	
}
