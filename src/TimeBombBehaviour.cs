/*
 * Forwards Unity trigger enter and stay events from its GameObject to the TimeBomb given to
 * Initialize. Events are ignored until Initialize has set one.
 */
using UnityEngine;
using Boo.Lang;
[System.Serializable]
public class TimeBombBehaviour : MonoBehaviour{
	public virtual void Initialize (TimeBomb obj){
			mTimeBomb = obj;
	}

	public virtual TimeBomb GetTimeBomb (){
			return mTimeBomb;
	}

	public virtual void OnTriggerEnter (Collider other){
			if( (mTimeBomb)== (null)){
				return;
			}
			mTimeBomb.OnTriggerEnter(other);
	}

	public virtual void OnTriggerStay (Collider other){
			if( (mTimeBomb)== (null)){
				return;
			}
			mTimeBomb.OnTriggerStay(other);
	}

	public virtual void Main (){
			
	}

	private TimeBomb mTimeBomb = null;	
}
