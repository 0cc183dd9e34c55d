/*
 * Drives the locally controlled boat on top of NPC. A constructor looks up speed, turn rate and
 * drag for the boat type, then adds the control component, a rigidbody, a shadow and a looping
 * engine sound. Update takes throttle v and steering h from the registered IPlayerControl or from
 * the input axes. UpdateSmoothedMovementDirection turns them into a heading and speed, and
 * FixedUpdate applies them to the rigidbody while the race is running. Collisions spawn a spark
 * effect, and trigger zones play sounds.
 */
using System;
using UnityEngine;

[Serializable]
public class Player : NPC {
	public Transform Character;
	public Transform[] effect;
	public Transform body;
	private bool isMoving;
	private Vector3 oldPosition;
	private bool isMovingBack;
	private float preh;
	private float prev;
	private bool AutoDrive;
	protected CraftShadow Shadow;
	protected string mCollisionEffectName;
	protected float mCollisionEffectLimit;
	protected float mCollisionEffectLife;
	private bool mSlow;
	private bool mSound;
	private Sound mySound;
	private int mShanConunt;
	private bool createdOnce;

    /// <summary>
    /// Init runs first because it sets transform and boat. If transform is still unset afterwards,
    /// only the sound preference is read.
    /// </summary>
    public Player(BoatName boatname, CharacterName charactername, StartPoint sp, int index):base() {
		if (!createdOnce) {
			isMoving  = false;
			oldPosition = Vector3.zero;
			AutoDrive = true;

			mCollisionEffectName  = "Effects/Ship/dahuohua";
			mCollisionEffectLimit = 5.0f;
			mCollisionEffectLife  = 0.5f;
			createdOnce = true;
		}

		Init(boatname, charactername, sp, index);
		
		if (transform) {
			// The boat enum value is used directly as an index into the per-type tables, so each
			// table needs an entry for every boat type.
			MaxSpeed = Convert.ToSingle(Speed_Type[(int)boatname]);
			AngleSpeed = Convert.ToSingle(Angle_Type[(int)boatname]);
			drag = Convert.ToSingle(Drag_Type[(int)boatname]);
			moveDirection = transform.TransformDirection(Vector3.forward);
			oldPosition   = transform.position;

			// PlayerControl registers itself as this player's input source and passes the physics
			// callbacks back to it.
			boat.AddComponent("PlayerControl");
			var tmpRigidbody = boat.GetObject().AddComponent("Rigidbody") as Rigidbody;
			// FixedUpdate multiplies every force by mass, so the resulting acceleration does not
			// depend on this value.
			tmpRigidbody.mass = 1500;
			tmpRigidbody.drag = drag;

			Shadow = new CraftShadow(transform.gameObject, "Prefabs/Shadow");
			
			boat.GetBox();
			mySound = G.SoundMgr.PlaySound(ESndGameSound.Engine, true);
			// Pitch starts at zero; Update then sets it from the current speed.
			mySound.SetPitch(0);
		}

		mSound = G.PlayerPreMgr.GetSoundStatus();
    }
	
	/// <summary>
	/// Wraps an existing transform. This path does not look drag up from the tables; it applies
	/// whatever value the drag field holds.
	/// </summary>
	public Player(Transform trans):base() {
		if (!createdOnce) {
			isMoving  = false;
			oldPosition = Vector3.zero;
			AutoDrive = true;
			
			mCollisionEffectName  = "Effects/Ship/dahuohua";
			mCollisionEffectLimit = 5.0f;
			mCollisionEffectLife  = 0.5f;
			createdOnce = true;
		}
		transform = trans;
		moveDirection = transform.TransformDirection(Vector3.forward);
		oldPosition   = transform.position;

		transform.rigidbody.drag = drag;
	}
	
	public virtual void InitCamera() {
		cam = new CameraControl(mIndex, transform.rotation);
	}

	public override void Release()
	{
		base.Release();
	}
	
	public override void SetNotify(IPlayerControl notify)
	{
		mNotify = notify;
	}

	public override void FixedUpdate(float deltaTime)
	{
		if (transform) {
			base.FixedUpdate (deltaTime);
			
			// Thrust and steering apply only between race start and finish. Otherwise the boat
			// just keeps facing moveDirection and steering is zeroed.
			if(!raceinfo.IsFinish() && G.RhMgr.IsBeginRace())
			{	
				UpdateSmoothedMovementDirection(deltaTime);

				Vector3 tmpPower;

				if(!isJump)
				{
					tmpPower = moveDirection * moveSpeed * v;
					// A time bomb scales thrust by 1.2.
					if(bTimeBomb)	transform.rigidbody.AddForce(tmpPower * transform.rigidbody.mass * 1.2f);
					else	transform.rigidbody.AddForce(tmpPower * transform.rigidbody.mass);
					// Grass adds a drag force proportional to velocity times current speed, so the
					// slowdown grows faster the quicker the boat moves.
					if(ingrass)	transform.rigidbody.AddForce( - GetVelocity() * 0.2f * transform.rigidbody.mass * GetNowSpeed());
				}
				else
				{
					// While jumping, thrust follows oldDirection, so steering does not redirect
					// the boat in the air.
					tmpPower = oldDirection * moveSpeed * v;
					transform.rigidbody.AddForce(tmpPower * transform.rigidbody.mass);

				}

				if (moveDirection != Vector3.zero) {
					// Flattening y keeps the rotation to yaw only, so the hull stays level.
					moveDirection.y	= 0;
					var rot = Quaternion.LookRotation(moveDirection);
					transform.rigidbody.MoveRotation(rot);
				}

			}
			else
			{
				//转向速度
				if (moveDirection != Vector3.zero)
					transform.rigidbody.MoveRotation(Quaternion.LookRotation(moveDirection));

				h = 0;
			}
		}
	}

	public override void Update(float deltaTime)
	{
		if(AutoDrive){
			// Autodrive always pushes forward: full throttle, or 0.8 while the stick is pulled
			// back. It never reverses.
			if((mNotify!=null ? mNotify.Vertical() : Input.GetAxis("Vertical"))<0) v=0.8f; else v=1;
		}
		else if(!bFish){
			if(mNotify!=null)	v=mNotify.Vertical();
			else v=Input.GetAxis("Vertical");
		}

		// Only the axis control type reads steering here; other control types set h through
		// SetHorizontal.
		if(PlayerData.CONTROL_TYPE==TouchControlType.CONTROL_TYPE_AXIS)
		{
			if(mNotify!=null)	h=mNotify.Horizontal()*mTurnFactor;
			else h=Input.GetAxis("Horizontal") * mTurnFactor;
		}

		if(transform)
		{
			base.Update(deltaTime);

			UpdateAnimation ();
			if(Shadow!=null) Shadow.UpdateShadowPos(bFish || isJump);

			// Pitch is the speed fraction capped at 0.8. For example, speed 20 with MaxSpeed 40
			// gives 0.5, anything at 32 or above gives 0.8, and a paused game gives 0.
			if(mSound)	mySound.SetPitch(Time.timeScale!=0?Mathf.Clamp(GetNowSpeed()/MaxSpeed,0,0.8f):0);
		}
	}
	

	private void UpdateSmoothedMovementDirection(float deltaTime)
	{
		var boatTransform = transform;
		var tmpForward = boatTransform.forward;
		var tmpRight = new Vector3(tmpForward.z, 0, -tmpForward.x);
		var targetDirection = Vector3.zero;
		
		// isMoving is taken from the raw throttle before v is quantized below.
		isMoving = Mathf.Abs(v) > 0.1f;
		
		// Quantizes v to -1, 0 or 1 using last step's value. For example, prev 1 and raw 0.8 give
		// 0; the next step (prev 0, raw 0.8) gives 1. Prev 0 with raw -0.5 gives -1, and then prev
		// -1 with raw -0.5 gives 0.
		if(prev>v && v >= 0)
			v=0;
		else
		if(v>=0) 
			v=1;
		else 
		if(prev<v && v<0)
			v=0;
		else
			v=-1;

		// tmpRight is forward turned 90 degrees in the horizontal plane; forward (0,0,1) gives
		// (1,0,0).
		targetDirection += tmpRight * vDirect + v * tmpForward;
		
		// h scales the per-step turn limit, so h = 0 leaves the heading unchanged. For example,
		// AngleSpeed 90, deltaTime 0.02 and h 1 allow 1.8 degrees per step.
		moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, AngleSpeed * Mathf.Deg2Rad*deltaTime *h,1000);
		        
		moveDirection = moveDirection.normalized;

		if(!SpeedUp)
		{
			if(isMoving  && !bFish && !bBomb && !mSlow)
			{
				// Below MaxSpeed, speed rises by walkSpeed per second (v0 10, walkSpeed 5, dt 0.02
				// gives 10.1). At or above MaxSpeed, it falls three times as fast.
				if(moveSpeed < MaxSpeed)	moveSpeed = v0 + walkSpeed * deltaTime;
				else if(moveSpeed>=MaxSpeed)		moveSpeed = v0 - walkSpeed * 3 * deltaTime;
				else 		moveSpeed = MaxSpeed;
			}
			else
			{
				// Coasting or blocked movement loses speed at half the walk rate. A negative speed
				// snaps to 0 and resets vDirect to 1.
				if(moveSpeed>=0)		moveSpeed = v0 - walkSpeed * deltaTime /2;
				else 			{vDirect = 1;moveSpeed  = 0;}
			}
		}
		else
		{
			AddSpeed(deltaTime); //速度曲线
		}

		// v0 carries this step's speed into the next ramp step and is what GetSpeed reports.
		v0 = moveSpeed;
		
		prev = v;
	}

	public virtual float UpdateUpRotation() {
		// Caps the returned value at 30.
		return GetNowSpeed()<=30?GetNowSpeed(): 30;
	}

	public virtual bool GetHit() {return bHit;}
	
//--------- 控制函数-------------------
	#region Public Method
	public virtual void SetAuto()
	{
		AutoDrive = !AutoDrive;
	}

	public virtual void SetwSpeed(float wspeed){walkSpeed = wspeed;}
	public virtual void SetrSpeed(float rspeed){AngleSpeed = rspeed;}
	/// <summary>
	/// Updates both the rigidbody and the field, so GetDrag stays in step with the physics.
	/// </summary>
	public virtual void SetDrag(float n){transform.rigidbody.drag = n;drag = n;}
	public virtual void SetMaxSpeed(float fMax){MaxSpeed = fMax;}
	public virtual void SetAngleSpeed(float fAs){AngleSpeed = fAs;}
	public virtual void SetAddPower(float fAP){AddPower = fAP;}
	public virtual void SetJumpPower(float fJP){JumpPower = fJP;}

	public virtual float GetwSpeed(){return walkSpeed;}
	public virtual float GetrSpeed(){return AngleSpeed;}
	public virtual float GetMaxSpeed(){return MaxSpeed;}
	public virtual float GetSpeed(){return v0;}
	public virtual bool IsBack(){return isMovingBack;}
	public virtual float GetAngleSpeed(){return AngleSpeed;}
	
	public virtual float GetDrag(){return drag;}
	public virtual float GetAddPower(){return AddPower;}
	public virtual float GetJumpPower(){return JumpPower;}
	public virtual bool IsSpeedUp(){return SpeedUp;}
	public virtual bool IsJump(){return isJump;}

	public virtual void OnDestroy(){ Shadow.Destroy ();}
	#endregion

	public override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);

		if(collision.collider.CompareTag("Ground")) return;
		
		ContactPoint contact = collision.contacts[0];

		// Sparks appear only when the closing speed along the contact normal exceeds
		// mCollisionEffectLimit. For example, a dot product of 6 against the limit of 5 spawns an
		// effect lasting mCollisionEffectLife.
		if(Vector3.Dot(collision.relativeVelocity, contact.normal)>mCollisionEffectLimit)
			G.EffectMgr.CreateLifeTimeEffect(mCollisionEffectName, contact.point, contact.normal, mCollisionEffectLife);
	}

	public virtual void SetSlow(bool slow) {mSlow = slow;}

	/// <summary>
	/// Uses the same mTurnFactor scaling as the axis input path in Update.
	/// </summary>
	public virtual void SetHorizontal(int hor) {h = hor*mTurnFactor;}

	public override void OnTriggerEnter(Collider colliderInfo)
	{
		// Zone sounds play only before finishing and while sound is enabled; the base handler
		// below runs either way.
		if(!GetRaceInfo().IsFinish() && mSound)
		{
			if(colliderInfo.CompareTag("JS")){
				G.SoundMgr.PlaySound(ESndGameSound.Add_Speed);
			}
			else if(colliderInfo.CompareTag("TT")){
				G.SoundMgr.PlaySound(ESndGameSound.Jump);
			}
			else if(colliderInfo.CompareTag("Grass")){
				if(!IsJump())
					G.SoundMgr.PlaySound(ESndGameSound.Grass);
			}
			else if(colliderInfo.CompareTag("Point")){
				G.SoundMgr.PlaySound(ESndGameSound.Point);
			}
			else if(colliderInfo.CompareTag("Fish")){
				G.SoundMgr.PlaySound(ESndGameSound.Fish);
			}
		}

		base.OnTriggerEnter(colliderInfo);//要放在所有判断之后，否则又的碰撞检测失效
	}

	/// <summary>
	/// The engine sound object is reused: it is resumed or stopped rather than recreated.
	/// </summary>
	public virtual void SetSound(bool on) { mSound = on; if(mySound != null) { if(on) mySound.ContinuePlay(); else mySound.Stop(); } }
}
