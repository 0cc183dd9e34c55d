/*
 * Holds one racer's per-boat state and turns it into boat visuals, effects and race bookkeeping.
 * Init builds the Boat and RaceInfo and must run first, since nearly every other method
 * dereferences boat, transform or raceinfo, and Release nulls them. Trigger and collision handlers
 * turn tagged colliders into flags and timers: SpeedUp, isJump, bInvincible, bBomb and bEnterFire.
 * Update and AddSpeed consume those flags each frame to tilt and bob the body, toggle the drift
 * and blink effects and end fire or boost. h and MaxSpeed are read but not assigned anywhere in
 * this class.
 */
using UnityEngine;

[System.Serializable]
public class NPC {
	// Fields
	protected readonly int INVINCIBLE_TIME = 5;
	
	/// <summary>
	/// Parallel five-entry tables: the same position in Speed_Type, Angle_Type and Drag_Type
	/// describes one slot.
	/// </summary>
	protected UnityScript.Lang.Array Speed_Type = new UnityScript.Lang.Array(new object[] {35, 35, 37, 36, 35});
	protected UnityScript.Lang.Array Angle_Type = new UnityScript.Lang.Array(new object[] {65, 75, 75, 82, 82});
	protected UnityScript.Lang.Array Drag_Type = new UnityScript.Lang.Array(new object[] {1.5f, 1.42f, 1.38f, 1.26f, 1.26f});
	
	/// <summary>
	/// Fourteen child names indexed by (int)charactername in Init, so their order must match the
	/// CharacterName values.
	/// </summary>
	private readonly UnityScript.Lang.Array CHARACTER_NAME = new UnityScript.Lang.Array(new object[] {"KaiXin(Clone)", "XiaoXin(Clone)", "CuXin(Clone)", "TianXin(Clone)", "HuaXin(Clone)", "Joystick Shadow", "HuaXin Shadow", "Flabby Shadow", "Sweety Shadow", "KaiXin NB(Clone)", "XiaoXin NB(Clone)", "CuXin NB(Clone)", "TianXin NB(Clone)", "HuaXin NB(Clone)"});
	
	/// <summary>
	/// Path prefix joined directly to a CHARACTER_NAME entry, which is why it ends with a slash.
	/// </summary>
	private readonly string CHARACETER_SITE = "Scene Root/MODE/carmode/carbody/";
	
	public float walkSpeed = 20;
	
	public float AngleSpeed = 0;
	
	/// <summary>
	/// Boost clock read by AddSpeed; it is reset to 0 whenever a boost starts or is cancelled.
	/// </summary>
	protected float timePass = 0;
	
	protected float MaxSpeed = 0;
	
	protected float v0 = 10;
	
	protected float moveSpeed = 10;
	
	protected float v = 0;
	
	protected float h = 0;
	
	protected bool SpeedUp = false;
	
	protected float drag = 0;
	
	protected int mIndex = 0;
	
	protected Transform transform;
	
	protected RaceInfo raceinfo;
	
	protected Boat boat;
	
	protected CameraControl cam;
	
	protected IPlayerControl mNotify;
	
	protected Vector3 moveDirection = Vector3.zero;
	
	protected BoatName mBoatName;
	
	protected CharacterName mCharacterName;
	
	protected float AddPower = 13;
	
	protected float JumpPower = 350;
	
	protected Vector3 oldDirection;
	
	protected bool ingrass = false;
	
	protected bool bFish = false;
	
	protected bool bHit = false;
	
	protected bool isJump = false;
	
	protected bool bBomb = false;
	
	protected bool bTimeBomb = false;
	
	/// <summary>
	/// Handle from EffectMgr.CreateTimeBomb, checked with IsTimeBombExist so a racer carries at
	/// most one time bomb.
	/// </summary>
	protected int mTimeBombID = 0;
	
	protected int mPoint = 0;
	
	protected bool bInvincible = false;
	
	/// <summary>
	/// Elapsed invincibility time; fInvincibleLag below stores the value at the last blink toggle.
	/// </summary>
	protected float fInvinciblePass = 0;
	
	protected bool bShow = true;
	
	protected float fInvincibleLag = 0;
	
	protected DrifType mDT = DrifType.None;
	
	/// <summary>
	/// Smoothed steering terms that Update turns into the body's yaw and roll (mDrift) and pitch
	/// (mUp).
	/// </summary>
	protected float mDrift = 0;
	
	protected float mUp = 0;
	
	protected float vDirect = 1;
	
	protected bool bPoint = false;
	
	/// <summary>
	/// 1 in normal driving; a fire wall raises it to 3 or 5, and Update restores it after 4 s of
	/// burning.
	/// </summary>
	protected float mTurnFactor = 1;
	
	protected bool bEnterFire = false;
	
	protected float fireSustainTime = 0;
	
	/// <summary>
	/// Boat mesh located by a fire wall hit and tinted while burning; cleared when the fire ends.
	/// </summary>
	protected GameObject TempObject;
	
	/// <summary>
	/// Frame counter, not time, that drives the fire tint flicker.
	/// </summary>
	protected int countTime = 0;
	
	public bool isCollide = false;
	
	protected UipDialog mUiDlg = null;
	
	protected virtual void Init (BoatName boatname, CharacterName charactername, StartPoint sp, int index) {
		mBoatName = boatname;
		mCharacterName = charactername;
		// index == 0 is passed as the boat's flag.
		boat = new Boat(boatname, charactername, index == 0);
		boat.SetStartPoint(sp);
		transform = boat.GetBoatTransform();
		raceinfo = new RaceInfo();
		mIndex = index;
		mUiDlg = G.UiMgr.GetUiPage("UipDialog") as UipDialog;
		Transform transformBody = null;
		// Only the character body is rescaled per boat: 0.9 for KaiXin and TianXin, 0.7 for
		// XiaoXin, 0.8 for CuXin and 1.1 for HuaXin. If Find returns null, scaling is skipped.
		if (boatname == BoatName.KAIXIN_TING)
		{
			transformBody = transform.Find(CHARACETER_SITE + CHARACTER_NAME[(int)charactername]);
			if (transformBody)
			{
				transformBody.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			}
		}
		else if (boatname == BoatName.XIAOXIN_TING)
		{
			transformBody = transform.Find(CHARACETER_SITE + CHARACTER_NAME[(int)charactername]);
			if (transformBody)
			{
				transformBody.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			}
		}
		else if (boatname == BoatName.CUXING_TING)
		{
			transformBody = transform.Find(CHARACETER_SITE + CHARACTER_NAME[(int)charactername]);
			if (transformBody)
			{
				transformBody.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			}
		}
		else if (boatname == BoatName.TIANXIN_TING)
		{
			transformBody = transform.Find(CHARACETER_SITE + CHARACTER_NAME[(int)charactername]);
			if (transformBody)
			{
				transformBody.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			}
		}
		else if (boatname == BoatName.HUAXIN_TING)
		{
			transformBody = transform.Find(CHARACETER_SITE + CHARACTER_NAME[(int)charactername]);
			if (transformBody)
			{
				transformBody.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			}
		}
	}
	
	public virtual void FixedUpdate (float deltaTime) {
		// cam is never assigned in this class, so this only runs when something else sets it.
		if (cam != null) {
			cam.Update(deltaTime);
		}
	}
	
	public virtual void Update (float deltaTime) {
		if (boat != null) {
			//集气特效的表现
			if (GetNowSpeed() <= 1)
			{
				boat.UpdateEffect(false);
			}
			else
			{
				boat.UpdateEffect(isJump == false);
			}
			if (moveDirection != Vector3.zero && !bBomb) {
				// While drifting, mDrift approaches -h at rate 3; otherwise it approaches 0.4 × -h
				// at rate 2. Example: h = 1, not drifting, mDrift = 0, deltaTime = 0.02 gives 0 +
				// (-0.4 − 0) × 0.04 = -0.016.
				mDrift = mDT != DrifType.None ? Mathf.Lerp(mDrift, -h, deltaTime * 3) : (Mathf.Lerp(mDrift, 0.4f * -h, deltaTime * 2));
				// With t = 1 the non-drift branch snaps straight to speed × drag / MaxSpeed; for
				// example, 30 × 1.5 / 45 = 1.
				mUp = mDT != DrifType.None ? Mathf.Lerp(mUp, 1f, deltaTime * 5) : (Mathf.Lerp(mUp, GetNowSpeed() * drag / MaxSpeed, 1f));
				// Pitch is -10° per unit of mUp, yaw -25° and roll 20° per unit of mDrift.
				boat.GetBoatBodyTransform().rotation = (Quaternion.LookRotation(moveDirection) * Quaternion.Euler(-10 * mUp, -25 * mDrift, 20 * mDrift));
				// Bob amplitude is 0.07 scaled by the speed ratio clamped to 1..2. A ratio of 0.5
				// gives ±0.07 and a ratio of 3 gives ±0.14.
				float bodyY = GetPosition().y + (Mathf.Sin(Time.time * 5) * 0.07f * Mathf.Clamp(GetNowSpeed() / MaxSpeed, 1f, 2f));
				Vector3 bodyPos = boat.GetBoatBodyTransform().position;
				bodyPos.y = bodyY;
				boat.GetBoatBodyTransform().position = bodyPos;
			}
			if (bBomb) {
				// bBomb stays set until the boat reports the bomb sequence is over.
				bBomb = boat.IsBomb();
			}
			if (bInvincible) {
				Invincible(deltaTime);
				if (!bBomb) {
					// The bomb visual is hidden only once bBomb has cleared.
					boat.HideBomb();
				}
			}
			if (bPoint && !boat.IsPoint()) {
				boat.HidePoint();
				bPoint = false;
			}
			//漂移效果
			if (Vector3.Angle(moveDirection,GetVelocity()) > 20 && GetNowSpeed()*drag+10 > MaxSpeed)
			{
				mDT = h >= 0 ? DrifType.Right : DrifType.Left;
				// The first else pairs with the mDT test and the second with this test, so while
				// jumping or boosting both drift effects are switched off.
				if (isJump == false && SpeedUp == false)
				if (mDT == DrifType.Left) {
				boat.LeftDrift(true);
				boat.RightDrift(false);
			}
			else{	
				boat.LeftDrift(false);
				boat.RightDrift(true);
			}
				else {
					boat.LeftDrift(false);
					boat.RightDrift(false);
				}
			}else{
					mDT = DrifType.None;
					boat.LeftDrift(false);
					boat.RightDrift(false);	
			}
		}
		
		
		//烧烤
		if (bEnterFire)
		{
			boat.UpdateFlameEffect(true);
			// Accumulates Time.deltaTime, not the deltaTime parameter.
			fireSustainTime += Time.deltaTime;
			countTime++;
			// The counter is tested against 7 first, so frame 35 turns red rather than white.
			if (countTime % 7 == 0 && TempObject != null)
			{
					TempObject.renderer.material.color = new Color(200 / 255f, 0, 0, 150 / 255f);
			}
			else if (countTime % 5 == 0 && TempObject != null)
			{
					TempObject.renderer.material.color = Color.white;
			}
			// After 4 s the turn factor returns to 1, the tint is cleared and the burn effects are
			// switched off.
			if (fireSustainTime >= 4)
			{
				SetTurnFactor(1);
				fireSustainTime = 0;
				if (TempObject != null)
				{
					TempObject.renderer.material.color = Color.white;
					TempObject = null;
				}
				bEnterFire = false;
				boat.BurnBoat(bEnterFire);
				boat.UpdateFlameEffect(false);
			}
		}
	}
	
	public virtual void SetTurnFactor (float factor)
	{
		mTurnFactor = factor;
	}
	
	public virtual float GetTurnFactor ()
	{
		return mTurnFactor;
	}
	
	public virtual void Finish () {
		//引爆可能存在的time bomb
		boat.SetNormalPhysics(false);
	}
	
	public virtual float Swing () {
		// Ranges from 0 to -1; speed 20 with MaxSpeed 40 gives -0.5.
		return (-Mathf.Clamp01(GetNowSpeed()/MaxSpeed));
	}
	
	public virtual void StopEffect () {
		boat.UpdateEffect(false);
	}
	
	public virtual void Release () {
		// After Release, any method that uses boat or transform must not be called.
		if (transform) {
			transform = null;
		}
		if (cam != null) {
			cam.Release();
			cam = null;
		}
		if (boat != null) {
			boat.Release();
			boat = null;
		}
	}
	
	public virtual void SetNotify (IPlayerControl notify) {
	}
	
	protected virtual void UpdateAnimation () {
		if (boat != null) {
			Character c = boat.GetCharacter();
			if (c != null) {
				// A boost outranks steering; otherwise the sign of h chooses Left, Right or Drive.
				if (SpeedUp) 
				{
					c.Play(CharacterAction.SpeedUp);
				}
				else if (h < 0)
				{
					c.Play(CharacterAction.Left);
				}
				else if (h > 0)
				{
					c.Play(CharacterAction.Right);
				}
				else
				{
					c.Play(CharacterAction.Drive);
				}
			}
		}
	}
	
	//自动行驶的话转弯半径过大故减速行驶
	public virtual void Reset (CheckPoint cp) {
		moveSpeed = 7;
		v0 = 7;
		// Velocity is zeroed before the teleport so the boat does not carry its old motion from
		// the checkpoint.
		transform.rigidbody.velocity = Vector3.zero;
		//必须先设移动方向再设位置，不设的话直接放到检查点位置的话，回复移动可能与其它车子冲突
		transform.position = cp.GetPoint();
		moveDirection = cp.GetNormal();
		// The checkpoint normal is flattened to the horizontal plane.
		moveDirection.y = 0;
	}
	protected virtual void AddSpeed (float deltaTime) {
		timePass += deltaTime;
		// Boost timeline: nothing happens for 0–1.5 s. From 1.5 to 2 s the speed is trimmed if
		// above MaxSpeed. After 2 s the boost ends. Exactly 1.5 or 2 match no branch for that
		// frame.
		if (timePass > 0 && timePass < 1.5) 
		{
		}
		else if (1.5 < timePass && timePass < 2)
		{
			if (moveSpeed > MaxSpeed)
			{
				// With walkSpeed 20 and deltaTime 0.02 this gives v0 − 0.8.
				moveSpeed = v0 - walkSpeed * 2 * deltaTime;
			}
		}
		else if (timePass > 2)
		{
			timePass = 0;
			SpeedUp = false;
			boat.AddSpeed(SpeedUp);
		}
	}
	
	protected virtual void Invincible (float deltaTime) {
		if (fInvinciblePass < INVINCIBLE_TIME) {
			fInvinciblePass += deltaTime;
			// Visibility toggles once more than 0.1 s has passed since the last toggle. At
			// deltaTime 0.02 that is about every sixth frame, over INVINCIBLE_TIME seconds.
			if (fInvinciblePass > fInvincibleLag + 0.1f) {
				boat.Invincible(bShow);
				bShow = !bShow;
				fInvincibleLag = fInvinciblePass;
			}
		} else {
			// Ends visible, with both timers reset so the next invincibility starts fresh.
			bShow = true;
			boat.Invincible(bShow);
			bInvincible = false;
			fInvinciblePass = 0;
			fInvincibleLag = 0;
		}
	}
	
	public virtual RaceInfo GetRaceInfo () {
		return raceinfo;
	}
	
	public virtual void SetRaceCurrentCheckPoint (int nowcp) {
		raceinfo.mCurCheckPointID = nowcp;
	}
	
	public virtual void SetRaceCurrentLapTime (float time) {
		raceinfo.mCurLapTime = time;
	}
	
	public virtual void SetRaceCurrentLap (int lap) {
		raceinfo.mCurLap = lap;
	}
	
	public virtual void SetRaceBestLapTime (float time) {
		raceinfo.mBestLapTime = time;
	}
	
	public virtual void SetRaceIsFinished (bool finished, float total) {
		raceinfo.SetFinish(finished);
		raceinfo.SetTotalFinishTime(total);
	}
	
	public virtual Vector3 GetVelocity () {
		return transform.rigidbody.velocity;
	}
	
	public virtual int GetIndex () {
		return mIndex;
	}
	
	public virtual int GetNowCheckPoint () {
		return raceinfo.GetCurCheckPointID();
	}
	
	public virtual Transform GetTransform () {
		return transform;
	}
	
	public virtual bool GetRaceIsFinished () {
		return raceinfo.IsFinish();
	}
	
	public virtual Vector3 GetPosition () {
		return transform.position;
	}
	
	public virtual Quaternion GetRotation () {
		return transform.rotation;
	}
	
	public virtual void SetPosition (Vector3 pos) {
		transform.position = pos;
	}
	
	public virtual void SetRotation (Quaternion rot) {
		transform.rotation = rot;
	}
	
	public virtual void SetVelocity (Vector3 vel) {
		transform.rigidbody.velocity = vel;
	}
	
	public virtual Vector3 GetDirect () {
		return moveDirection;
	}
	
	public virtual float GetNowSpeed () {
		return transform.rigidbody.velocity.magnitude;
	}
	
	public virtual float ClampNowSpeed () {
		// Clamps into 15..20: 10 returns 15, 17 returns 17 and 25 returns 20.
		if (GetNowSpeed() <= 20) {
			if (GetNowSpeed() > 15) {
				return GetNowSpeed();
			} else {
				return 15f;
			}
		}
		return 20f;
	}
	
	public virtual BoatName GetBoatName () {
		return mBoatName;
	}
	
	public virtual CharacterName GetCharacterName () {
		return mCharacterName;
	}
	
	public virtual void OnCollisionEnter (Collision collision) {
		if (collision.collider.CompareTag("Ground")) {
			isJump = false;
			bFish = false;
		}		
		else if (collision.collider.CompareTag("Shan")) {
			timePass = 0;
			if (!bTimeBomb) {
				SpeedUp = false;
			}
			bHit = true;
			boat.AddSpeed(SpeedUp);
		}
	}
	
	public virtual void OnCollisionExit (Collision collision) {
		if (collision.collider.CompareTag("Shan")) {
			bHit = false;
		}
	}
	
	public virtual void OnTriggerEnter (Collider colliderInfo) {
		// Ignored after finishing. Tags are tested in order and only the first match acts.
		if (this.GetRaceInfo().IsFinish() == false) {
			if (colliderInfo.CompareTag("JS")) {
				// Boost pad: the heading comes from the trigger's forward axis and the speed is
				// set to 1.5 × MaxSpeed.
				moveDirection = colliderInfo.transform.TransformDirection(Vector3.forward);
				vDirect = 1;
				oldDirection = moveDirection;
				moveSpeed = MaxSpeed * 1.5f;
				SpeedUp = true;
				timePass = 0;
				boat.AddSpeed(SpeedUp);
			} 
			else {
				if (colliderInfo.CompareTag("TT")) {
					// Jump ramp: horizontal velocity is kept and the vertical is set to 8.
					transform.rigidbody.velocity = new Vector3(transform.rigidbody.velocity.x, 8, transform.rigidbody.velocity.z);
					oldDirection = moveDirection;
					isJump = true;
					boat.AddSpeed(false);
				} 
				else {
					if (colliderInfo.CompareTag("Grass")) {
						// InGrass is called even while airborne, then with the current ingrass
						// value.
						if (!bInvincible) {
							if (isJump == false)
							ingrass = true;
							boat.InGrass(ingrass);
						}
					} 
					else {
						if (colliderInfo.CompareTag("Fish")) {
							if (!bInvincible && mUiDlg && !G.GetIsShadow())
							{
								mUiDlg.SetUserHead(USER_HEAD.HEADTYPE_PILOT_1, 1);
								mUiDlg.SetDialogContent(DIALOG_CONTENT.PROTRAY_FISH, DIALOG_CONTENT.STARTINGPOS_LEFT_1);
							}
	
							if (!bInvincible) {
								moveSpeed = 0;
								v0 = 0;
								transform.rigidbody.velocity = Vector3.zero;
								// Knock-back opposite the heading. With mass 1 and moveDirection
								// (0,0,1) the force is (0, 350, -1400). The invincibility that
								// follows blocks repeat hits.
								transform.rigidbody.AddForce(new Vector3(-moveDirection.x * 4, 1, -moveDirection.z * 4) * JumpPower * transform.rigidbody.mass);
								bFish = true;
								bInvincible = true;
								SpeedUp = false;
								timePass = 0;
								boat.AddSpeed(SpeedUp);
							}
						} 
						else {
							if (colliderInfo.CompareTag("Bomb")) {
								if (!bInvincible && mUiDlg && !G.GetIsShadow())
								{
									mUiDlg.SetUserHead(USER_HEAD.HEADTYPE_PILOT_1, 1);
									mUiDlg.SetDialogContent(DIALOG_CONTENT.PROTRAY_BOMB, DIALOG_CONTENT.STARTINGPOS_LEFT_1);
								}
								SpeedUp = false;
								timePass = 0;
								boat.AddSpeed(SpeedUp);
								// Passing bTimeBomb keeps a carried time bomb flagged through the
								// stop.
								Stop(bTimeBomb);
							} 
							else {
								if (colliderInfo.CompareTag("Point")) {
									StationaryItemControl sic = colliderInfo.gameObject.GetComponent<StationaryItemControl>();
									if (sic) {
										StationaryItem si = G.ItemMgr.GetStationaryItem(sic.mIndex);
										if (si != null) {
											// The score grows by the item's extra info value.
											AddPoint(si.GetExtraInfo());
										}
										boat.Point();
										bPoint = true;
										isCollide = false;
									}
								} else {
									if (colliderInfo.CompareTag("TimeBomb")) {
										// A new time bomb is created only when the previous handle
										// no longer exists.
										if (!G.EffectMgr.IsTimeBombExist(mTimeBombID)) {
											AddVeclocity(0.2f, 5.000000f);
											mTimeBombID = G.EffectMgr.CreateTimeBomb(GetIndex());
											bTimeBomb = true;
										}
									} 
									else {
										if (colliderInfo.CompareTag("JuQingDian"))
										{	
											if (mUiDlg && !G.GetIsShadow())
											{
												mUiDlg.SetUserHead(USER_HEAD.HEADTYPE_PILOT_1, raceinfo.GetCurLapRank(), 0);
												mUiDlg.SetIsHitJuQingDian(true);
												// mCurLap is zero-based, so tempLap is the one-based
												// lap. Ranks 1–2 get a line per lap; rank 3 or lower
												// gets one only for the player index, with laps 1
												// and 2 sharing FIGHT1.
												int tempLap = raceinfo.mCurLap + 1;
													if (raceinfo.GetCurLapRank() <= 2 && tempLap == 1)
													{
														mUiDlg.SetDialogContent(DIALOG_CONTENT.FRONT_NPCLEFT_FIGHT1, DIALOG_CONTENT.STARTINGPOS_RIGHT_1);
														
													}
													else if (raceinfo.GetCurLapRank() <= 2 && tempLap == 2)
													{
														mUiDlg.SetDialogContent(DIALOG_CONTENT.FRONT_NPCLEFT_FIGHT2, DIALOG_CONTENT.STARTINGPOS_RIGHT_1);
													}
													else if (raceinfo.GetCurLapRank() <= 2 && tempLap == 3)
													{
														mUiDlg.SetDialogContent(DIALOG_CONTENT.FRONT_NPCLEFT_FIGHT3, DIALOG_CONTENT.STARTINGPOS_RIGHT_1);
													}
													else if (raceinfo.GetCurLapRank() >= 3 && tempLap == 1 && mIndex == PlayerData.PLAYER_INDEX)
													{
														mUiDlg.SetDialogContent(DIALOG_CONTENT.FRONT_MAINROLELEFT_FIGHT1, DIALOG_CONTENT.STARTINGPOS_RIGHT_1);
													}
													else if (raceinfo.GetCurLapRank() >= 3 && tempLap == 2 && mIndex == PlayerData.PLAYER_INDEX)
													{
														mUiDlg.SetDialogContent(DIALOG_CONTENT.FRONT_MAINROLELEFT_FIGHT1, DIALOG_CONTENT.STARTINGPOS_RIGHT_1);
													}
													else if (raceinfo.GetCurLapRank() >= 3 && tempLap == 3 && mIndex == PlayerData.PLAYER_INDEX)
													{
														mUiDlg.SetDialogContent(DIALOG_CONTENT.FRONT_MAINROLELEFT_FIGHT2, DIALOG_CONTENT.STARTINGPOS_RIGHT_1);
													}
												}
										} else {
											if (colliderInfo.CompareTag("FireWall") && !G.GetIsShadow()) {
												if (!bInvincible && mUiDlg)
												{
													mUiDlg.SetUserHead(USER_HEAD.HEADTYPE_PILOT_1, 1);
													mUiDlg.SetDialogContent(DIALOG_CONTENT.TOUCH_FIRE, DIALOG_CONTENT.STARTINGPOS_LEFT_1);
												}

												// KaiXin gets turn factor 3 and the other boats 5,
												// and each boat's mesh is found by an absolute scene
												// path.
												if (mBoatName == BoatName.KAIXIN_TING)
												{
													SetTurnFactor(3);
													TempObject = GameObject.Find("KaiXinTing(Clone)/Scene Root/MODE/carmode/carbody/KaiXinTing");
												}
												else if (mBoatName == BoatName.XIAOXIN_TING)
												{
													SetTurnFactor(5);
													TempObject = GameObject.Find("XiaoXinTing(Clone)/Scene Root/MODE/carmode/carbody/XiaoXinTing");
												}
												else if (mBoatName == BoatName.CUXING_TING)
												{
													SetTurnFactor(5);
													TempObject = GameObject.Find("CuXinTing(Clone)/Scene Root/MODE/carmode/carbody/CuXinShip");
												}
												else if (mBoatName == BoatName.TIANXIN_TING)
												{
													SetTurnFactor(5);
													TempObject = GameObject.Find("TianXinTing(Clone)/Scene Root/MODE/carmode/carbody/TianXinTing");
												}
												else if (mBoatName == BoatName.HUAXIN_TING)
												{
													SetTurnFactor(5);
													TempObject = GameObject.Find("HuaXinTing(Clone)/Scene Root/MODE/carmode/carbody/HuaXinTing");
												}
												bEnterFire = true;
												boat.BurnBoat(bEnterFire);
												// Removing the box collider makes each fire wall
												// trigger only once.
												Object.Destroy(colliderInfo.GetComponent("BoxCollider"));
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}	
	}
	
	public virtual void OnTriggerExit (Collider colliderInfo) {
		if (colliderInfo.CompareTag("Grass")) {
			ingrass = false;
			boat.InGrass(ingrass);
		}
	}
	
	public virtual void Stop (bool tb) {
		// A racer that has finished or is invincible ignores the stop; otherwise it halts and
		// becomes invincible, so bombs cannot chain.
		if(this.GetRaceInfo().IsFinish() == false && bInvincible == false){
			SpeedUp = false;
			timePass = 0;
			boat.AddSpeed(SpeedUp);
			bBomb = true;
			moveSpeed = 0;
			v0 = 0;
			transform.rigidbody.velocity = Vector3.zero;
			boat.Bomb(bBomb);
			
			bTimeBomb = tb;
			bInvincible = true;
			
			if (GameParam.SOUND_ON){
				// The sound plays only within 20 units of the host player (400 = 20²).
				if ((transform.position - G.PlayerMgr.GetHostPlayer().GetPosition()).sqrMagnitude < 400)
				G.SoundMgr.PlaySound(ESndGameSound.Bomb);
			}
		}
	}
	
	/// <summary>
	/// Empty here; OnTriggerEnter calls it with 0.2 and 5 when a time bomb is picked up.
	/// </summary>
	public virtual void AddVeclocity (float percent, float time) {
	}
	
	public virtual void StopTimeBomb () {
		bTimeBomb = false;
	}
	
	protected virtual void AddPoint (int p) {
		// Accumulates without limit; GetPoint returns the total.
		mPoint += p;
	}
	
	public virtual int GetPoint () {
		return mPoint;
	}
	
	public virtual bool GetTimeBomb () {
		return bTimeBomb;
	}
	
	public virtual bool GetBomb () {
		return bBomb;
	}
	
	public virtual void Main () {
	}
	
}
