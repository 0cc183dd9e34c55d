/*
 * Unity component that passes a boat's setup, fixed-step update, collision and trigger events, and
 * every tuning getter and setter straight to a Player object built around its own transform. All
 * driving state lives in that Player; this class only keeps the reference created in Awake, so
 * every other method relies on Awake having run first.
 */
using UnityEngine;

public class ShipController : MonoBehaviour
{
	public Transform centerOfMass;
	public float walkSpeed = 20;
	public float rotateSpeed = 80;
	
	public Transform Character;
	public Transform[] effect;
	public Transform body;

	Player player;
	
	public void Awake()
	{
		// Awake runs before FixedUpdate, collision callbacks and OnDestroy, so the Player exists
		// before any forwarding call reaches it.
		player = new Player(transform);
	}

	public void OnDestroy()
	{
		player.OnDestroy();
	}

	public void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the Player always
		// advances by a constant interval.
		player.FixedUpdate(Time.deltaTime);
	}

	public float UpdateUpRotation()
	{
		return player.UpdateUpRotation();
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		player.OnCollisionEnter(collision);
	}

	public void OnCollisionExit(Collision collision)
	{
		player.OnCollisionExit(collision);
	}
	
	public void OnTriggerEnter(Collider colliderInfo)
	{
		player.OnTriggerEnter(colliderInfo);
	}
	
	public void OnTriggerExit(Collider colliderInfo)
	{
		player.OnTriggerExit(colliderInfo);
	}
	
	public void SetwSpeed(float wspeed)
	{
		player.SetwSpeed(wspeed);
	}

	public void SetrSpeed(float rspeed)
	{
		player.SetrSpeed(rspeed);
	}

	public void SetDrag(float n)
	{
		player.SetDrag(n);
	}

	public void SetMaxSpeed(float fMax)
	{
		player.SetMaxSpeed(fMax);
	}

	public void SetAngleSpeed(float fAs)
	{
		player.SetAngleSpeed(fAs);
	}

	public void SetAddPower(float fAP)
	{
		player.SetAddPower(fAP);
	}

	public void SetJumpPower(float fJP)
	{
		player.SetJumpPower(fJP);
	}

	public float GetwSpeed()
	{
		return player.GetwSpeed();
	}

	public float GetrSpeed()
	{
		return player.GetrSpeed();
	}

	public float GetMaxSpeed()
	{
		return player.GetMaxSpeed();
	}

	public float GetSpeed()
	{
		return player.GetSpeed();
	}

	public float GetNowSpeed()
	{
		return player.GetNowSpeed();
	}

	public bool IsBack()
	{
		return player.IsBack();
	}

	public Vector3 GetDirect()
	{
		return player.GetDirect();
	}

	public float GetAngleSpeed()
	{
		return player.GetAngleSpeed();
	}

	public float GetDrag()
	{
		return player.GetDrag();
	}

	public float GetAddPower()
	{
		return player.GetAddPower();
	}

	public float GetJumpPower()
	{
		return player.GetJumpPower();
	}

	public bool IsSpeedUp()
	{
		return player.IsSpeedUp();
	}

	public bool IsJump()
	{
		return player.IsJump();
	}

	/// <summary>
	/// Exposes the wrapped Player so callers can reach members this wrapper does not forward.
	/// </summary>
	public Player GetPlayer()
	{
		return player;
	}
}
