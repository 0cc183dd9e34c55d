/*
 * Unity component on an AI boat that finds its AIPlayer by mIndex when Start runs. It registers
 * itself with the player through SetNotify, so that AIPlayer.AiInput reads steering back through
 * Vertical and Horizontal. It also forwards the boat's physics callbacks to the player. SetIndex
 * must run before Start, as the AIPlayer constructor does right after AddComponent.
 */
using System;
using UnityEngine;

[Serializable]
public class AIControl : MonoBehaviour, IPlayerControl
{
	private AIPlayer aiplayer;
	public int mIndex;
	
	public virtual    void Start(  )
	{
		// The cast assumes the index belongs to an AI player. A null result stops setup here and
		// leaves aiplayer null.
		aiplayer = (AIPlayer)(G.PlayerMgr.GetPlayer( mIndex ));
		if(null == aiplayer)
		{
			Debug.LogError( "Cant Found Player!" );
			return ;
		}

		aiplayer.SetNotify(this);
		// Marks the lap as begun, so the first line crossing adds no lap.
		aiplayer.GetRaceInfo().SetBeginLap(true);
	}
	
	public virtual    int  GetId(  ) 
	{
		return aiplayer.GetIndex();
	}

	public virtual    void  OnDestory(  )
	{
		aiplayer = null;
	}
	
	public virtual    void  OnCollisionEnter( Collision collision  )
	{
		// Callbacks can arrive after OnDestory clears the player, or when Start found none, so
		// each one is guarded.
		if ( null != aiplayer  )
		{
			aiplayer.OnCollisionEnter( collision );
		}
	}
	
	public virtual    void  OnCollisionExit( Collision collision  )
	{
		if ( null != aiplayer  )
		{
			aiplayer.OnCollisionExit( collision );
		}
	}
	
	public virtual    void  OnTriggerEnter( Collider colliderInfo  )
	{
		if ( null != aiplayer  )
		{
			aiplayer.OnTriggerEnter( colliderInfo );
		}
	}
	
	public virtual    void  OnTriggerExit( Collider colliderInfo  )
	{
		if ( null != aiplayer  )
		{
			aiplayer.OnTriggerExit( colliderInfo );
		}
	}
	
	public virtual    void  SetIndex( int  index  ) 
	{
		mIndex = index;
	}
	
	public virtual    float  Vertical(  ) 
	{
		return aiplayer.GetVertical();
	}
	
	public virtual    float  Horizontal(  ) 
	{
		return aiplayer.GetHorizontal();
	}
	
	public virtual   void Main(  ){}

}
