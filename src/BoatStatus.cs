/*
 * Keeps a boat's two separate states, a movement state and a special state, which the constructor
 * starts as stopped and normal. Callers read and replace them through the virtual getters and
 * setters. UpdateStatue runs one pass for the given player that branches first on the movement
 * state and then on the special state.
 */
using UnityEngine;

[System.Serializable]
public class BoatStatus{

	// Variable Zone

	// 普通型
	private eBoatStatus			eStatus;
	
	// 特殊型
	private eBoatSpecialStatus	eSpStatus;

	// Function Zone
	public BoatStatus(){
		eStatus	 = eBoatStatus.eStop;
		eSpStatus = eBoatSpecialStatus.eNormal;
	}
	
	public virtual eBoatStatus GetStatus(){
		return eStatus;
	}
	
	public virtual eBoatSpecialStatus GetSpStatus(){
		return eSpStatus;
	}
	
	/// <summary>
	/// The setters store the value as given with no transition checks, so any state may follow any
	/// other.
	/// </summary>
	public virtual void SetStatus(eBoatStatus status){
		eStatus = status;
	}
	
	public virtual void SetSpStatus(eBoatSpecialStatus status){
		eSpStatus = status;
	}
	
	public virtual void UpdateStatue(Player player){
		this.UpdateNormal(player);
		this.UpdateSpecial(player);
	}
	
	private void UpdateNormal(Player player){
		if ( eStatus == eBoatStatus.eStop){
			
		}
		else if ( eStatus == eBoatStatus.eForward){
			
		}
		else if ( eStatus == eBoatStatus.eBack){
		
		}
	}
	
	private void UpdateSpecial(Player player){
		if ( eSpStatus == eBoatSpecialStatus.eNormal){
		}
		else if ( eSpStatus == eBoatSpecialStatus.eGrass){
		
		}
		else if ( eSpStatus == eBoatSpecialStatus.eSpeedUp){
			
		}
		else if ( eSpStatus == eBoatSpecialStatus.eJump){
			
		}
		else if ( eSpStatus == eBoatSpecialStatus.eFish){
		
		}
		else if ( eSpStatus == eBoatSpecialStatus.eBomb){
		
		}
		else if ( eSpStatus == eBoatSpecialStatus.eReset){
		
		}
	}
	
}
