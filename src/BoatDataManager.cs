/*
 * Builds one BoatData per boat slot, indexed 0 to PlayerData.BOAT_COUNT minus one, and hands them
 * out by index, returning null for any index outside that range.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class BoatDataManager{
	public BoatDataManager (){
		mBoatData = new BoatData[PlayerData.BOAT_COUNT];
		int i = 0;
		while( i<PlayerData.BOAT_COUNT){
				mBoatData[i] = new BoatData(i);
				i = i+1;
		}
	}

	public virtual BoatData GetBoatData (int index){
			if( ( (index) < (0) ) || ( (index) >= (PlayerData.BOAT_COUNT) ) ){
				return null;
			}
			return mBoatData[index];
	}

	public virtual void Main (){
			
	}

	private BoatData[] mBoatData;
}
