using UnityEngine;
using Boo.Lang;
[System.Serializable]
public class TimeBombBehaviour : MonoBehaviour{
	/// <summary>
	/// The behaviour only forwards trigger events to the TimeBomb given here; until Initialize is
	/// called, triggers are ignored.
	/// </summary>
	public virtual void Initialize (TimeBomb obj){
			mSO = obj;
	}

	public virtual TimeBomb GetSO (){
			return mSO;
	}

	public virtual void OnTriggerEnter (Collider other){
			if( (mSO)== (null)){
				return;
			}
			mSO.OnTriggerEnter(other);
	}

	public virtual void OnTriggerStay (Collider other){
			if( (mSO)== (null)){
				return;
			}
			mSO.OnTriggerStay(other);
	}

	public virtual void Main (){
			
	}

	private TimeBomb mSO = null;	
}
