/*
 * Builds and drives the array of racers, with the host Player in slot 0 and AI or shadow players
 * in the other slots. The array is sized by PLAYER_COUNT, which SetPlayerCount must set before
 * either init runs. FixedUpdate skips racers whose race has finished, while Update reaches all of
 * them. Release frees each racer and nulls the array, so GetPlayerCount then returns 0.
 */
using UnityEngine;
using Boo.Lang;
[System.Serializable]
public class PlayerManager{
	public virtual void SetHost ()
	{
			nHostBoat = PlayerData.CURBOAT;
			// The character index is also taken from the boat index, so the host's boat and
			// character always share one number.
			nHostCharacter = PlayerData.CURBOAT;
	}

	public virtual void InitPlayer (StartPoint[] sp){
			playerList = new NPC[PLAYER_COUNT];
			int i = 0;
			while( i<PLAYER_COUNT){
					if( (i==0))
					{
						// sp must hold at least PLAYER_COUNT start points, one per slot.
						playerList[i] = new Player(((BoatName)(nHostBoat)), ((CharacterName)(nHostCharacter)), sp[i], i);
					}
					else
					{
						// An AI racer uses the boat and character numbered like its own slot. If
						// that number is the host's boat, it takes the KAIXIN_TING boat and the
						// KaiXin character instead; for example, host boat 2 makes slot 2 a KaiXin
						// AI.
						if( i!=nHostBoat)
						{
							playerList[i] = new AIPlayer( ((BoatName)(i)), ((CharacterName)(i)), sp[i], i);
						}
						else
						{
							playerList[i] = new AIPlayer( BoatName.KAIXIN_TING, CharacterName.KaiXin, sp[i], i);
						}
					}
					i = i+1;
			}
			GetHostPlayer().InitCamera();
	}

	public virtual void InitShadow (StartPoint[] sp){
			playerList = new NPC[PLAYER_COUNT];
			int i = 0;
			while( i<PLAYER_COUNT){
					if( (i==0))
					{
						StartPoint sp1 = sp[i];
						// If the recorded shadow start lies within 1 unit of start point 0 (a
						// squared distance below 1), the host takes start point 1 instead.
						if ((G.ShadowRec.GetStartPosition(G.GetLevel()) - sp[i].GetPoint()).sqrMagnitude < 1)
						{
							sp1 = sp[1];
						}
						playerList[i] = new Player( ((BoatName)(nHostBoat)),
							((CharacterName)(nHostCharacter)), sp1, i);
					}
					else
					{
						// Shadow racers get no start point and use the boat and character matching
						// their slot.
						playerList[i] = new ShadowPlayer( ((BoatName)(i)),
							((CharacterName)(i)), null, i);
					}
					i = i+1;
			}
			GetHostPlayer().InitCamera();
	}

	public PlayerManager ()
	{
			nCurSel = 1;
	}

	public virtual ShadowPlayer GetShadowPlayer (int index){
			// Valid slots are 1 to PLAYER_COUNT minus 1. The cast throws InvalidCastException if
			// that slot holds something other than a ShadowPlayer, as it does after InitPlayer.
			if (index <= 0 || index > PLAYER_COUNT-1){
				Debug.Log("Null");
				return null;
			}
			return (ShadowPlayer)playerList[index];
	}

	public virtual int GetCurSel ()
	{
			return nCurSel;
	}

	public virtual NPC[] GetAllPlayerArray ()
	{
			return playerList;
	}

	public virtual Player GetHostPlayer ()
	{
			if( (playerList) == (null) )
			{
				return null;
			}
			// The cast relies on PLAYER_INDEX naming the slot that holds the Player, which both
			// init methods fill at slot 0.
			return ((Player)(playerList[PlayerData.PLAYER_INDEX]));
	}

	public virtual NPC GetPlayer (ENUM_PLAYER_ID id) { return GetPlayer((int)id); }

	public virtual NPC GetPlayer (int index)
	{
			if( ( (index) < (0) ) || ( (index) > (PLAYER_COUNT-1) ) )
			{
				return null;
			}
			if( (playerList) == (null) )
			{
				Debug.Log("Not");
				return null;
			}
			return playerList[index];
	}

	public virtual void FixedUpdate (float deltaTime)
	{
			if( (playerList) != (null) )
			{
				
					foreach( NPC p in playerList)
					{
						if( p!=null && !p.GetRaceInfo().IsFinish())
						{
							p.FixedUpdate(deltaTime);
						}
					}
				
			}
	}

	public virtual void Update (float deltaTime){
			if( (playerList)!=(null)){
				
					foreach( NPC p in playerList)
					{
						if( p!=null)
						{
							p.Update(deltaTime);
						}
					}
				
			}
	}

	public virtual void Release (){
			
				// With no players the foreach would hit a null array, so MapManager.Release checks
				// GetPlayerCount first.
				foreach( NPC p in playerList)
				{
					if( p!=null)
					{
						p.Release();
					}
				}
			
			playerList = null;
	}

	public virtual int GetPlayerCount (){
			return playerList==null ? 0 : playerList.Length;
	}

	public virtual void SetPlayerCount (int count){
			// Takes effect only on the next InitPlayer or InitShadow; an array that already exists
			// keeps its length.
			PLAYER_COUNT = count;
	}

	public virtual void Main ()
	{
			
	}

	private const string PLAYER_NAME_HEAD = "Player";

	private const string PLAYER_PATH = "Player/";

	private int nCurSel = 0;

	private NPC[] playerList = null;

	private int nHostCharacter = 0;

	private int nHostBoat = 0;

	public int PLAYER_COUNT = 0;	
}
