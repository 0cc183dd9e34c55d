/*
 * Ghost boat replayed from a recording. Its Update and FixedUpdate do nothing, so only the
 * replay's SetPosition and SetRotation calls move it. It ignores velocity and always reports zero
 * velocity.
 */
using System;
using UnityEngine;

[Serializable]
public class ShadowPlayer : NPC {
    public ShadowPlayer(BoatName boatname, CharacterName charactername, StartPoint sp, int index):base() {
		// Init receives the boat and character enum values shifted by 5, so both enums need values
		// at that offset.
		Init((BoatName)((int)boatname + 5), (CharacterName)((int)charactername + 5), sp, index);	
		// No control component is attached to the ghost, so its lap begins here as PlayerControl does.
		GetRaceInfo().SetBeginLap(true);
    }

	public override void FixedUpdate(float deltaTime)
	{
	}

	public override void Update(float deltaTime)
	{
	}

	public virtual void InitPos(Vector3 pos, Quaternion rot)
	{
		transform.position = pos;
		transform.rotation = rot;
	}

	public override void Release()
	{
		base.Release();
	}

	public override void SetPosition(Vector3 pos)
	{
		transform.position = pos;
	}

	public override void SetRotation(Quaternion rot)
	{
		transform.rotation = rot;
	}

	public override void SetVelocity(Vector3 vel)
	{

	}

	public override Vector3 GetVelocity()
	{
		return Vector3.zero;
	}
}
