/*
 * Drives a computer boat by faking key presses. Each Update, ThinkAboutMotion clears the four key
 * flags and sets new ones from the signed angle between the velocity and the mean of the next few
 * checkpoints. AiInput then reads those flags back into v and h through the AIControl notify. Each
 * FixedUpdate turns moveDirection toward that input, updates moveSpeed and pushes the rigidbody.
 * While the boat is more than 35 units from the host player (bHide), it gets a larger push and a
 * shorter stuck timeout, and it passes only some triggers to the base. A stuck or sunk boat is
 * reset to a checkpoint.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AIPlayer : NPC
{
	private bool mIsUpDown;
	private bool mIsDownDown;
	private bool mIsLeftDown;
	private bool mIsRightDown;
	/// <summary>
	/// How many checkpoints ahead to aim at on a plain stretch. The constructor sets it to 3 or 4.
	/// </summary>
	protected int mAICPCount;
	
	protected float mThinkPeriodMotion;
	protected float mEscapedTimeMotion;
	private CheckPoint[] mCPList;
	/// <summary>
	/// Look-ahead radius: a checkpoint is targeted only while it lies within this distance of the
	/// current one.
	/// </summary>
	private float mCPDist;
	
	private Vector3 lastPosition;
	/// <summary>
	/// lagTime is the stuck timeout in seconds; lagging is the time spent within 10 units of
	/// lastPosition.
	/// </summary>
	private float lagTime,lagging;
	private bool bHide;
	/// <summary>
	/// Used while bHide is set: a push multiplier in place of 1.2, and a stuck timeout in place of
	/// lagTime.
	/// </summary>
	private float fHighSpeed,fHighLagTime;
	
	public AIPlayer( BoatName boatname, CharacterName charactername, StartPoint sp, int index  ) : base(  )
	{
		mAICPCount = 2;
		mThinkPeriodMotion = 0.3f;
		mCPDist = 20;
		lastPosition = Vector3.zero;
		lagTime = 3;
		fHighSpeed = 1.7f;
		fHighLagTime = 2;
		// The character enum is offset by KaiXin_NB for the base setup, and the stored value is
		// shifted again at the end of the constructor.
		base.Init( boatname, (CharacterName)((int)charactername + (int)CharacterName.KaiXin_NB), sp, index ); // 设置NPC船属性
		if ( null != transform )
		{
			// Speed, turn rate and drag come from per-boat tables indexed by the boat enum,
			// unboxed to float.
			MaxSpeed = RuntimeServices.UnboxSingle( Speed_Type[ (int)boatname ] );
			AngleSpeed = RuntimeServices.UnboxSingle( Angle_Type[ (int)boatname ] );
			drag =  RuntimeServices.UnboxSingle( Drag_Type[ (int)boatname ] );
			moveDirection = transform.TransformDirection( Vector3.forward );
			// The control gets its index here, before its Start runs, so Start can find this
			// player and register itself as mNotify.
			AIControl control = ((AIControl)(boat.AddComponent("AIControl")));
			control.SetIndex( index );

            mCPList = G.LevelMgr.GetCurrentLevel().GetCheckpointList();
            Rigidbody rigidbody = ((Rigidbody)(boat.GetObject().AddComponent("Rigidbody")));
			rigidbody.mass = 1;
			rigidbody.drag = drag;
			boat.GetBox();
			// realtimeSinceStartup % 2 + 1 lies in [1, 3), so the count becomes 3 or 4 after
			// truncation. For example, 2 + 2.6 = 4.6 gives 4.
			mAICPCount = (int)( mAICPCount + ( Time.realtimeSinceStartup % 2 + 1 ) );
			mCharacterName = (CharacterName)((int)mCharacterName - 9);
		}
	}

	/// <summary>
	/// Movement is applied only between race start and this boat finishing; base.FixedUpdate runs
	/// either way.
	/// </summary>
	public override    void  FixedUpdate( float  deltaTime  ) 
	{
		if ( null != transform )
		{
			if ( !raceinfo.IsFinish() && G.RhMgr.IsBeginRace() )
			{
				UpdateDirection( deltaTime );
				UpdateForce( deltaTime );
				Vector3 movement = moveDirection * moveSpeed;
				if(!isJump)
				{
					// The force scales with mass, so the push acts as an acceleration. Far from
					// the host the factor is 1.7 rather than 1.2.
					transform.rigidbody.AddForce(movement * transform.rigidbody.mass * (bHide?fHighSpeed:1.2f));
					if ( ingrass )
					{
						// In grass, a drag opposite the velocity grows with the current speed.
						transform.rigidbody.AddForce(-GetVelocity() * 0.1f * transform.rigidbody.mass*GetNowSpeed());
					}
				}else 
				{
					// While jumping, the push follows oldDirection at a 0.8 factor, so steering
					// input does not change the push direction in the air.
					movement = oldDirection * moveSpeed;
					transform.rigidbody.AddForce(movement * transform.rigidbody.mass*0.8f);
				}
				// A zero vector has no facing, so the rotation is left unchanged in that case.
				if ( moveDirection != Vector3.zero ) transform.rigidbody.rotation = Quaternion.LookRotation( moveDirection );
			}
				
			base.FixedUpdate( deltaTime );
		}
	}
	
	/// <summary>
	/// ThinkAboutMotion must run before AiInput, so that v and h carry this frame's decision into
	/// the next FixedUpdate.
	/// </summary>
	public override    void  Update( float  deltaTime  ) 
	{
		
		if ( null != transform  )
		{
			base.Update( deltaTime );
			if ( !raceinfo.IsFinish() && G.RhMgr.IsBeginRace() )
			{
				ThinkAboutMotion( deltaTime );
				AiInput();
			}
			
			//hide
			if((transform.position-G.PlayerMgr.GetHostPlayer().GetPosition()).sqrMagnitude>35*35)
				bHide = true;
			else bHide = false;
			//hide
			
			//死船复位
            if (!(transform.position.y >= -0.7f))//y轴就要必须大于水面才行啊，否则会瞬间坠入无限深渊
            {
                Reset(G.LevelMgr.GetCurrentLevel().GetCpData(GetNowCheckPoint()));
            }
        }
	}
	
	public override  void  SetNotify( IPlayerControl notify  ) 
	{
		mNotify = notify;
	}
	
	/// <summary>
	/// mNotify is the AIControl, which returns GetVertical and GetHorizontal. A turn factor of 0,
	/// set on entering fire, cancels steering.
	/// </summary>
	private void  AiInput(  ) 
	{
		if ( null != mNotify )
		{
			v = mNotify.Vertical();
			h = mNotify.Horizontal() * mTurnFactor;
		}
	}
	
	public override    void  Release(  ) 
	{
		base.Release();
		if ( null != mCPList  )
		{
			int i = 0;
			foreach ( CheckPoint cp in mCPList )
			{
				mCPList[i] = null ;
				i = i + 1;
			}
			mCPList = null;
		}
	}
	
	/// <summary>
	/// right is forward turned 90 degrees clockwise about y, so the wanted heading is h parts right
	/// plus v parts forward. RotateTowards caps each step at AngleSpeed degrees per second;
	/// AngleSpeed 90 at deltaTime 0.02 allows 1.8 degrees. The large magnitude limit lets the
	/// length change freely before the result is normalized and flattened.
	/// </summary>
	private void  UpdateDirection( float  deltaTime ) 
	{
		Vector3 forward = transform.forward;

        Vector3 right = new Vector3(forward.z, 0f, -forward.x); //向右
        Vector3 movement = Vector3.zero; //移动方向
		movement += right * h + v * forward; //向左水平力+向前水平力。。。。不像玩家操作：向左就是左，向前就是前，
		
		//这里球型空间插入运算
        Vector3 direct = Vector3.RotateTowards(moveDirection, movement, AngleSpeed * Mathf.PI / 180f * deltaTime, 1000);
		
		direct = direct.normalized;
		direct.y = 0;
		
		moveDirection = direct;
	}
	
	/// <summary>
	/// Speed is integrated from v0, the previous step's value. With neither up nor down set, speed
	/// decays by walkSpeed per second to a floor of 7; with either set, it climbs toward MaxSpeed.
	/// When hit by fish or bomb, it falls at half rate and is clamped to 0 on the step after it
	/// turns negative. During a speed-up, AddSpeed handles the step.
	/// </summary>
	private void  UpdateForce( float  deltaTime ) 
	{
        if (!SpeedUp)
        {
            if (!bFish && !bBomb)//被攻击时减速
            {
                // With walkSpeed 5 and deltaTime 0.02, v0 9 and no keys gives 8.9, while v0 9 with
                // up set gives 9.1.
                if (moveSpeed >= 7 && !mIsUpDown && !mIsDownDown) moveSpeed = v0 - walkSpeed * deltaTime;
                else if (moveSpeed <= 7 && !mIsUpDown && !mIsDownDown) moveSpeed = 7;
                else if (moveSpeed < MaxSpeed) { moveSpeed = v0 + walkSpeed * deltaTime; }
                else moveSpeed = MaxSpeed;
            }
            else
            {
                if (moveSpeed >= 0)
                {
                    moveSpeed = v0 - walkSpeed * deltaTime / 2;
                }
                else { moveSpeed = 0; }
            }
        }
        else
        {
            AddSpeed(deltaTime);
        }
        v0 = moveSpeed;
	}
	
	/// <summary>
	/// Up wins when both flags are set; the only values returned are 0.7, -0.7 and 0.
	/// </summary>
	public virtual  float  GetVertical(  ) 
	{
        return mIsUpDown ? 0.7f : (mIsDownDown ? -0.7f : 0);
	}
	
	public virtual  float  GetHorizontal(  ) 
	{
        return mIsLeftDown ? -0.7f : (mIsRightDown ? 0.7f : 0);
	}
	
	private 	void  ResetKeyStatus(  ) 
	{
		mIsUpDown = false;
		mIsDownDown = false;
		mIsLeftDown = false;
		mIsRightDown = false;
	}
	
	/// <summary>
	/// The flags are cleared first, so a frame with no targets leaves the boat with no input.
	/// </summary>
	private 	void  ThinkAboutMotion( float  deltaTime  ) 
	{
		ResetKeyStatus();
        MotionNormal(deltaTime);
	}
	
	private void  MotionNormal( float  deltaTime  ) 
	{
		
		List<CheckPoint> targets = GetTargetCheckPoints();
		if ( targets == null || targets.Count <= 0  ) return ;
		Vector3 targetpos = Vector3.zero;
		int count = 0;
		int i;
		// Only non-null targets go into the average.
		for ( i = 0; i < targets.Count; i++ ) if ( null != targets[i]  ) { targetpos += targets[i].mPoint; count += 1; }
		targetpos = (targetpos / count);
		Vector3 vec = targetpos - transform.position;

		// Moving more than 10 units re-arms the stuck timer. Otherwise time accumulates, and past
		// 3 s (2 s when hidden) the boat is reset to the first target.
		if ( ((lastPosition-transform.position).sqrMagnitude>10*10))
		{
			lastPosition = transform.position;
			lagging = 0;
		}else 
			if(lagging>((bHide?fHighLagTime:lagTime)))
			{
				Reset( targets[0] );
				lagging = 0;
			}else lagging += deltaTime;
		
		// Angles within 15 degrees either way count as on course, and throttle is always held.
		float val = GetHozVecAngle(GetVelocity(), vec);
		mIsUpDown = true; 
		if ( val > 15f ) mIsRightDown = true; 
		else if ( val < -15f ) mIsLeftDown = true;
	}

	/// <summary>
	/// Returns the signed horizontal angle in degrees from vec1 to vec2, positive when vec2 lies
	/// clockwise seen from above: (0,0,1) to (1,0,0) gives 90. Near-parallel pairs (dot above 0.99)
	/// snap to 0 and near-opposite pairs snap to 180, where the rotation axis is undefined or
	/// arbitrary. Otherwise ToAngleAxis gives a positive angle and the sign of the axis's y
	/// supplies the direction.
	/// </summary>
	public virtual  float  GetHozVecAngle( Vector3 vec1, Vector3 vec2  ) 
	{
		Vector3 clipvec1 = vec1;
		clipvec1.y = 0;
		clipvec1.Normalize();
		Vector3 clipvec2 = vec2;
		clipvec2.y = 0;
		clipvec2.Normalize();
		
		float dot = Vector3.Dot( clipvec1, clipvec2 );
		float angle;
		
		if ( dot > 0 && 1-dot < 0.01f ) angle = 0;
		else if ( dot < 0 && -1-dot > -0.01f ) angle = 180;
		else
		{
			Quaternion rot = Quaternion.identity;

			rot.SetFromToRotation( clipvec1, clipvec2 );
			float rotangle = 0;
			Vector3 rotaxis = Vector3.up;
			rot.ToAngleAxis( out rotangle, out rotaxis );
			
			angle = Mathf.Sign( rotaxis.y ) *rotangle;
		}
		
		return angle;
	}

	private List<CheckPoint> GetTargetCheckPoints(  ) 
	{
		return GetAiTargetCheckPoints( raceinfo.GetCurCheckPointID() );
	}
	
	/// <summary>
	/// First counts how many checkpoints to aim at, then collects clones of that many. It looks
	/// mAICPCount ahead on a plain stretch and 3 ahead at a fork, taking next index 1. Counting
	/// stops at the first checkpoint farther than mCPDist from the current one, but a far first
	/// successor still counts as one. Example with mCPDist 20 and a count of 3: successors 8, 15
	/// and 26 units away give two targets. Returns null when the count is not positive, and an
	/// empty list for an unknown current id.
	/// </summary>
	private List<CheckPoint> GetAiTargetCheckPoints( int curId  ) 
	{
			if ( mAICPCount > 0  )
			{
				List<CheckPoint> cret = new List<CheckPoint>();
				CheckPoint cur = GetCpData( curId );
				if ( null != cur  )
				{
					int realcount = 0;
					int i;
					CheckPoint last = cur;
					CheckPoint act = null;
					int cnt = ( last.mNextPoint.Length <= 1 ) ? mAICPCount : 3 ;
					for ( i = 1; i <= cnt; i++  )
					{
						if ( last.mNextPoint.Length > 1 )
						{
							act = GetCpData( last.mNextPoint[1] );
						}
						else
						{
							act = GetCpData( last.GetNextPointId(0) );
						}
						if ( null != act )
						{
							// Distance is measured from the current checkpoint, not from the
							// previous one in the chain.
							if ( (cur.GetPoint()-act.GetPoint()).sqrMagnitude < mCPDist*mCPDist )
							{
								realcount += 1;
								last = act;
							}
							else
							{
								if ( realcount < 1  ) realcount += 1;
								break;
							}
						}
					}
					
					for (i = 0; i < realcount; i++)
					{
						// The collected targets follow the branch that was counted: branch 1 at
						// forks.
						cur = GetCpData( cur.GetNextPointId( ( cur.mNextPoint.Length > 1 ) ? 1 : 0 ) );
						if ( null == cur  ) break;
						cret.Add( cur.Clone() );
					}
				}
				return cret;
			}
			return null;
	}
	
	/// <summary>
	/// Out-of-range ids, including -1, and a released list all give null.
	/// </summary>
	private CheckPoint GetCpData( int  id  ) 
	{
		return ( null != mCPList  && id >= 0 && id < mCPList.Length ) ? mCPList[id] : null;
	}
	
	/// <summary>
	/// Far from the host, only the JS and TT tags reach the base handler, JuQingDian and FireWall
	/// are handled here, and other triggers are ignored. Near the host, every trigger goes to the
	/// base.
	/// </summary>
	public override    void OnTriggerEnter( Collider colliderInfo )
	{
		if (bHide)
		{
			if(colliderInfo.CompareTag("JS") || colliderInfo.CompareTag("TT"))
			{
				base.OnTriggerEnter( colliderInfo );
			}
			else if(colliderInfo.CompareTag("JuQingDian"))
			{
				if(mUiDlg && (!G.GetIsShadow()))
				{
					//actionType,playerRank添加第一个船的头像
					mUiDlg.SetUserHead(5, raceinfo.GetCurLapRank(), 0);
					mUiDlg.SetIsHitJuQingDian(true);
					// mCurLap + 1 is the lap being raced. A rank of 2 or better on laps 1 to 3
					// picks that lap's dialog.
					int nRaceFinishCircle = raceinfo.mCurLap+1;
					if (raceinfo.GetCurLapRank()<=2&&nRaceFinishCircle==1){mUiDlg.SetDialogContent(DIALOG_CONTENT.FRONT_NPCLEFT_FIGHT1, DIALOG_CONTENT.STARTINGPOS_LEFT_1);}
					else if(raceinfo.GetCurLapRank()<=2&&nRaceFinishCircle==2){mUiDlg.SetDialogContent(DIALOG_CONTENT.FRONT_NPCLEFT_FIGHT2, DIALOG_CONTENT.STARTINGPOS_LEFT_1);}
					else if(raceinfo.GetCurLapRank()<=2&&nRaceFinishCircle==3){mUiDlg.SetDialogContent(DIALOG_CONTENT.FRONT_NPCLEFT_FIGHT3, DIALOG_CONTENT.STARTINGPOS_LEFT_1);}
				}
			}
			else if(colliderInfo.CompareTag("FireWall"))
			{
				//做船着火的操作
				if(!G.GetIsShadow())
				{
					// Each listed boat model stops turning and looks up its body object; other
					// boats skip this step but still burn.
					if(mBoatName == BoatName.KAIXIN_TING)
					{
						SetTurnFactor(0);
						TempObject = GameObject.Find("KaiXinTing(Clone)/Scene Root/MODE/carmode/carbody/KaiXinTing");
					}
					else if(mBoatName == BoatName.XIAOXIN_TING)
					{
						SetTurnFactor(0);
						TempObject = GameObject.Find("XiaoXinTing(Clone)/Scene Root/MODE/carmode/carbody/XiaoXinTing");
					}
					else if(mBoatName == BoatName.CUXING_TING)
					{
						SetTurnFactor(0);
						TempObject = GameObject.Find("CuXinTing(Clone)/Scene Root/MODE/carmode/carbody/CuXinShip");
					}
					else if(mBoatName == BoatName.TIANXIN_TING)
					{
						SetTurnFactor(0);
						TempObject = GameObject.Find("TianXinTing(Clone)/Scene Root/MODE/carmode/carbody/TianXinTing");
					}
					else if(mBoatName == BoatName.HUAXIN_TING)
					{
						SetTurnFactor(0);
						TempObject = GameObject.Find("HuaXinTing(Clone)/Scene Root/MODE/carmode/carbody/HuaXinTing");
					}
					bEnterFire = true;
					boat.BurnBoat(bEnterFire);
				}
			}
		}else base.OnTriggerEnter( colliderInfo );
		
	}
	
	public override   void Main(  ){}

}
