/*
 * Attached to the host boat as its input source. Start finds the host player, registers itself
 * through SetNotify and begins the lap. Afterwards it passes each collision and trigger callback
 * to that player and serves throttle and steering from the input axes.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerControl : MonoBehaviour, IPlayerControl {

	private Player	player;
	public PlayerControl() {
	}
	
	public virtual void Start () {
		player = G.PlayerMgr.GetHostPlayer();

		// Without a host player the field stays null, and the forwarding methods below then do
		// nothing.
		if(player==null){
			Debug.LogError("Cant Found Player!");
			return;
		}

		player.SetNotify(this);
		player.GetRaceInfo().SetBeginLap(true);
	}

	public virtual int GetId() 
	{
		return player.GetIndex();
	}
	
	public virtual void OnDestory()
	{
		player = null;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if(player!=null)
			player.OnCollisionEnter(collision);
	}

	public virtual void OnCollisionExit(Collision collision)
	{
		if(player!=null)
			player.OnCollisionExit(collision);
	}

	public virtual void OnTriggerEnter(Collider colliderInfo)
	{
		if(player!=null)
			player.OnTriggerEnter(colliderInfo);
	}

	public virtual void OnTriggerExit(Collider colliderInfo)
	{
		if(player!=null)
			player.OnTriggerExit(colliderInfo);
	}
	
	public virtual float Vertical()
	{
		return Input.GetAxis("Vertical");
	}
	
	public virtual float Horizontal()
	{
		return Input.GetAxis("Horizontal");
	}
}
