/// <summary>
/// Tracks one finger that begins inside a listened rectangle and turns its motion into per-axis
/// drag data and, on release, fling data. Tick must run each frame while listening. It adopts a
/// touch that begins in the rect, feeds the tracked touch's phase and delta into the LastTouchInfo
/// pair, and adds up distance and time per axis until the direction flips. On release, swipes that
/// are fast enough become a LastRunInfo distance and duration, which callers read and then reset.
/// EndTouch clears the tracking state but leaves those info objects for callers.
/// </summary>
[System.Serializable]
public class UiScrollTouch : UiControl {
	//////////////////////时间单位，秒/////////////////////
	private readonly float RUN_TIME = 0.5f;    //运动耗时，从起点到终点的时间
	//////////////////////最小运动速度/////////////////////
	private readonly float MIN_RUN_SPEED = 550f;       //最小运动速度
	////////////////鼠标最小移动距离的阈值/////////////////
	private readonly float MIN_MOVE_DISTANCE = 20f;
	/// <summary>
	/// 监听区域
	/// </summary>
	private UiRect mListenRect;
	/// <summary>
	/// 是否监听
	/// </summary>
	private bool mIsListen = false;
	/// <summary>
	/// 当前Touch的ID，-1为未激活
	/// </summary>
	private int mCurTouchID = -1;
	/// <summary>
	/// 上一次Touch移动信息
	/// </summary>
	private LastTouchInfo mLastTouchInfoY = new LastTouchInfo();
	/// <summary>
	/// 上一次运动信息
	/// </summary>
	private LastRunInfo mLastRunInfoY = new LastRunInfo();

	/// <summary>
	/// 上一次Touch移动信息
	/// </summary>
	private LastTouchInfo mLastTouchInfoX = new LastTouchInfo();
	/// <summary>
	/// 上一次运动信息
	/// </summary>
	private LastRunInfo mLastRunInfoX = new LastRunInfo();
	/// <summary>
	/// 运动方向的用时
	/// </summary>
	private float mUseTimeY = 0;
	/// <summary>
	/// 运动方向移动的距离
	/// </summary>
	private float mDistanceY = 0;
	/// <summary>
	/// 纵向touch的方向
	/// </summary>
	private ETouchVerticalDir mVerticalDir = ETouchVerticalDir.None;
	/// <summary>
	/// 运动方向的用时
	/// </summary>
	private float mUseTimeX = 0;
	/// <summary>
	/// 运动方向移动的距离
	/// </summary>
	private float mDistanceX = 0;
	/// <summary>
	/// 横向touch的方向
	/// </summary>
	private ETouchHorizontalDir mHorizontalDir = ETouchHorizontalDir.None;

	/// <summary>
	/// 当前最小运动速度
	/// </summary>
	private float mMinRunAwaySpeed;
	/// <summary>
	/// 当前最小移动距离
	/// </summary>
	private float mMinMoveDistance;

	/// <summary>
	/// The threshold fields start at the constants and can be changed at any time by the two
	/// setters.
	/// </summary>
	public UiScrollTouch() {
		mMinRunAwaySpeed = MIN_RUN_SPEED;
		mMinMoveDistance = MIN_MOVE_DISTANCE;
	}
	/// <summary>
	/// The rectangle is tested against touch positions converted by UiManager.ScreenToGUIPoint, so
	/// it must be in GUI coordinates.
	/// </summary>
	public virtual void  StartTouch(UiRect rect) {
		mIsListen = true;
		mListenRect = rect;
	}
	/// <summary>
	/// Drops the tracked finger without producing a fling; the stored touch and run info remain
	/// until reset.
	/// </summary>
	public virtual void  StopTouch() {
		mIsListen = false;
		this.EndTouch();
	}
	public virtual void  SetMinRunAwaySpeed(float speed) {
		mMinRunAwaySpeed = speed;
	}
	public virtual void  SetMinMoveDistance(float distance) {
		mMinMoveDistance = distance;
	}
	public virtual bool  IsListen() {
		return mIsListen;
	}
	public virtual bool  IsTouch() {
		return mCurTouchID!=-1;
	}
	public virtual LastTouchInfo  GetLastTouchY() {
		return mLastTouchInfoY;
	}
	public virtual LastTouchInfo  GetLastTouchX() {
		return mLastTouchInfoX;
	}
	public virtual void  ResetLastTouchY() {
		mLastTouchInfoY.Reset();
	}
	public virtual void  ResetLastTouchX() {
		mLastTouchInfoX.Reset();
	}
	public virtual LastRunInfo  GetLastRunInfoY() {
		return mLastRunInfoY;
	}
	public virtual LastRunInfo  GetLastRunInfoX() {
		return mLastRunInfoX;
	}
	public virtual void  ResetRunTouchY() {
		mLastRunInfoY.Reset();
	}
	public virtual void  ResetRunTouchX() {
		mLastRunInfoX.Reset();
	}
	/// <summary>
	/// True while the tracked finger reported Moved this tick, even before the move threshold is
	/// passed.
	/// </summary>
	public virtual bool  IsMoveY() {
		return this.IsTouch() && mLastTouchInfoY.GetPhase()==UnityEngine.TouchPhase.Moved;
	}
	public virtual bool  IsMoveX() {
		return this.IsTouch() && mLastTouchInfoX.GetPhase()==UnityEngine.TouchPhase.Moved;
	}
	/// <summary>
	/// Returns this tick's raw delta only once the movement added up on the axis has exceeded
	/// mMinMoveDistance; otherwise returns 0.
	/// </summary>
	public virtual float GetMoveY() {
		return this.IsTouch() && mLastTouchInfoY.HasMoved() ? mLastTouchInfoY.GetDeltaMove() : 0;
	}
	public virtual float GetMoveX() {
		return this.IsTouch() && mLastTouchInfoX.HasMoved() ? mLastTouchInfoX.GetDeltaMove() : 0;
	}
	/// <summary>
	/// Does nothing until StartTouch. It reads Unity's per-frame touch list, so it is meant to run
	/// once per frame.
	/// </summary>
	public override void  Tick(float deltaTime) {
	    if (!mIsListen) return;
        UnityEngine.Touch touch;
        int index = -1;
        // Looks up the tracked finger among the current touches; -1 means it has gone.
        for (int i = 0, max = UnityEngine.Input.touchCount; i < max; i++) {
            if (UnityEngine.Input.GetTouch(i).fingerId == mCurTouchID) index = i;
        }
        // With nothing tracked, adopts the first touch that begins inside the listen rect and
        // clears both axes' info.
        if (mCurTouchID == -1) {
            UnityEngine.Vector2 pointPos;
            for (int i = 0, max = UnityEngine.Input.touches.Length; i < max; i++) {
                if (UnityEngine.Input.touches[i].phase == UnityEngine.TouchPhase.Began) {
                    pointPos = UiManager.ScreenToGUIPoint(UnityEngine.Input.touches[i].position);
                    if (mListenRect.IsPointInRect(pointPos)) {
                        mCurTouchID = UnityEngine.Input.touches[i].fingerId;
                        mLastTouchInfoY.SetPhase(UnityEngine.Input.touches[i].phase);
                        mLastTouchInfoX.SetPhase(UnityEngine.Input.touches[i].phase);
                        // Reset puts the stored phase back to Ended, so the Began phase written
                        // just above does not survive this call.
                        mLastTouchInfoY.Reset();
                        mLastRunInfoY.Reset();
                        mLastTouchInfoX.Reset();
                        mLastRunInfoX.Reset();
                        break;
                    }
                }
            }
        }
        else if (index == -1) {
            EndTouch();
        }
        else {
            touch = UnityEngine.Input.GetTouch(index);
            mLastTouchInfoY.SetPhase(touch.phase);
            mLastTouchInfoX.SetPhase(touch.phase);
            mLastTouchInfoY.SetDeltaMove(touch.deltaPosition.y);
            mLastTouchInfoX.SetDeltaMove(touch.deltaPosition.x);
            // On release, the distance and time added up over the last unbroken direction decide
            // whether to fling.
            if (touch.phase == UnityEngine.TouchPhase.Ended || touch.phase == UnityEngine.TouchPhase.Canceled) {
                mLastTouchInfoY.SetTouchEnd(true);
                mLastTouchInfoX.SetTouchEnd(true);
                float speed = 0;
                float fraction = 0;
                float realrun = 0;
                float runtime = 0;
                // Example: 300 px in 0.2 s gives speed 1500, above the 550 default; with a 600 px
                // rect, fraction is 0.5 and the run is 1500 * 0.5 * 0.5 = 375 over 0.5 s.
                if (mDistanceY > 0 && mUseTimeY > 0) {
                    speed = mDistanceY / mUseTimeY;
                    if (speed > mMinRunAwaySpeed && speed > 0 && mListenRect.height > 0) {
                        fraction = mListenRect.height <= 0 ? 1.0f : mDistanceY / mListenRect.height;
                        realrun = speed * RUN_TIME * fraction;
                        runtime = realrun / (speed * fraction);
                        // Downward swipes give a negative run distance and upward swipes a
                        // positive one.
                        if (mVerticalDir == ETouchVerticalDir.Down)
                            realrun = -realrun;
                        mLastRunInfoY.Run(realrun, runtime);
                    }
                }
                if (mDistanceX > 0 && mUseTimeX > 0) {
                    speed = mDistanceX / mUseTimeX;
                    if (speed > mMinRunAwaySpeed && speed > 0 && mListenRect.width > 0) {
                        fraction = mListenRect.width <= 0 ? 1.0f : mDistanceX / mListenRect.width;
                        realrun = speed * RUN_TIME * fraction;
                        runtime = realrun / (speed * fraction);
                        // Horizontally the sign is reversed: rightward swipes give a negative
                        // distance.
                        if (mHorizontalDir == ETouchHorizontalDir.Right)
                            realrun = -realrun;
                        mLastRunInfoX.Run(realrun, runtime);
                    }
                }
                // IsEnd and HasMoved stay set after EndTouch, so callers can still see that a drag
                // just finished.
                EndTouch();
            }
            else if (touch.phase == UnityEngine.TouchPhase.Moved) {
                ETouchVerticalDir lastverdir = mVerticalDir;
                ETouchHorizontalDir lasthordir = mHorizontalDir;
                float absDeltaY = 0;
                float absDeltaX = 0;
                // A zero delta falls into the Down branch.
                if (touch.deltaPosition.y > 0) {
                    absDeltaY = touch.deltaPosition.y;
                    mVerticalDir = ETouchVerticalDir.Up;
                }
                else {
                    absDeltaY = -touch.deltaPosition.y;
                    mVerticalDir = ETouchVerticalDir.Down;
                }
                // A change of direction restarts the total from this frame's delta, so a fling
                // measures only the final stretch: up 50, then down 10 and down 30, leaves 40 px.
                if (lastverdir != mVerticalDir) {
                    mDistanceY = absDeltaY;
                    mUseTimeY = touch.deltaTime;
                }
                else {
                    mDistanceY += absDeltaY;
                    mUseTimeY += touch.deltaTime;
                }

                if (touch.deltaPosition.x > 0) {
                    absDeltaX = touch.deltaPosition.x;
                    mHorizontalDir = ETouchHorizontalDir.Right;
                }
                else {
                    absDeltaX = -touch.deltaPosition.x;
                    mHorizontalDir = ETouchHorizontalDir.Left;
                }
                if (lasthordir != mHorizontalDir) {
                    mDistanceX = absDeltaX;
                    mUseTimeX = touch.deltaTime;
                }
                else {
                    mDistanceX += absDeltaX;
                    mUseTimeX += touch.deltaTime;
                }

                // The moved flag latches once the total passes the threshold, and only Reset
                // clears it.
                if (!mLastTouchInfoY.mHasMoved && mDistanceY > mMinMoveDistance) {
                    mLastTouchInfoY.SetTouchMove(true);
                }
                if (!mLastTouchInfoX.mHasMoved && mDistanceX > mMinMoveDistance) {
                    mLastTouchInfoX.SetTouchMove(true);
                }
            }
        }
	}
    /// <summary>
    /// 重置Touch
    /// </summary>
    private void EndTouch() {
		// Clears per-gesture tracking but leaves the LastTouchInfo and LastRunInfo objects
		// untouched.
		mCurTouchID = -1;
		mUseTimeY = 0;
		mDistanceY = 0;
		mVerticalDir = ETouchVerticalDir.None;
		mUseTimeX = 0;
		mDistanceX = 0;
		mHorizontalDir = ETouchHorizontalDir.None;
	}
	/// <summary>
	/// 最一次Move信息
	/// </summary>
	[System.Serializable]
	public class LastTouchInfo {
		/// <summary>
		/// 是否结束
		/// </summary>
		public bool mIsEnd = false;
		/// <summary>
		/// move后是否
		/// </summary>
		public bool mHasMoved = false;
		/// <summary>
		/// Touch状态
		/// </summary>
		public UnityEngine.TouchPhase mTouchPhase = UnityEngine.TouchPhase.Ended;
		/// <summary>
		/// 移动量
		/// </summary>
		public float mDeltaMove = 0;
		/// <summary>
		/// The phase returns to Ended, so a reset info reports no movement through IsMoveY.
		/// </summary>
		public virtual void  Reset() {
			mIsEnd = false;
			mHasMoved = false;
			mTouchPhase = UnityEngine.TouchPhase.Ended;
			mDeltaMove = 0;
		}
		public virtual void  SetTouchEnd(bool isEnd) {
			mIsEnd = isEnd;
		}
		public virtual void  SetTouchMove(bool isMove) {
			mHasMoved = isMove;
		}
		public virtual void  SetDeltaMove(float move) {
			mDeltaMove = move;
		}
		public virtual void  SetPhase(UnityEngine.TouchPhase phase) {
			mTouchPhase = phase;
		}
		public virtual bool  IsEnd() {
			return mIsEnd;
		}
		public virtual bool  HasMoved() {
			return mHasMoved;
		}
		public virtual float GetDeltaMove() {
			return mDeltaMove;
		}
		public virtual UnityEngine.TouchPhase GetPhase() {
			return mTouchPhase;
		}
    }
	/// <summary>
	/// 最后一次运动信息
	/// </summary>
	[System.Serializable]
	public class LastRunInfo {
		/// <summary>
		/// 是否运动
		/// </summary>
		public bool mIsRun = false;
		/// <summary>
		/// 运动距离
		/// </summary>
		public float mDeltaRunDistance = 0;
		/// <summary>
		/// 运动时间
		/// </summary>
		public float mRunTime = 0;
		
		public virtual void  Reset() {
			mIsRun = false;
			mDeltaRunDistance = 0;
			mRunTime = 0;
		}
		/// <summary>
		/// Marks a pending fling; the caller reads it and must call Reset so it is applied only
		/// once.
		/// </summary>
		public virtual void  Run(float distance, float time) {
			mIsRun = true;
			mDeltaRunDistance = distance;
			mRunTime = time;
		}
		public virtual bool  IsRun() {
			return mIsRun;
		}
		public virtual float GetRunDistance() {
			return mDeltaRunDistance;
		}
		public virtual float GetRunTime() {
			return mRunTime;
		}
    }
    /// <summary>
    /// Touch方向
    /// </summary>
	[System.Serializable]
	public enum ETouchVerticalDir {
		None = 0,
		Up = 1,   //上
		Down   //下
    }
	/// <summary>
	/// Touch方向
	/// </summary>
	[System.Serializable]
	public enum ETouchHorizontalDir {
		None = 0,
		Left = 1,   //左
		Right   //右
	}
	public override void  Main() {
	}
}
