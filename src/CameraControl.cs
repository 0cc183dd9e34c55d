/*
 * Drives the main camera as a chase camera behind the host player. The index constructor takes the
 * main camera's transform, fixes a camera height from the player's starting height, and calls
 * Update once so the view is placed right away. Each Update fetches the host player and runs
 * UpdateCamera. UpdateCamera eases the yaw toward the player's heading, sets the fixed height,
 * lets UpdateDistance adjust a smoothed speed and the field of view, pulls the camera back along
 * the eased yaw, and aims it with SetUpRotation.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CameraControl{
	
	public float distance ;
	public float height ;
	public float heightSmoothLag ;
	
	public float snapSmoothLag ;
	public float snapMaxSpeed ;
	public float clampHeadPositionScreenSpace ;
	

	
	// Variable
	private int				playerNumber;
	private Transform 		CameraTransform;
	private float		heightVelocity = 0.0f;
	private float		angleVelocity = 0.0f;
	private float		targetHeight = 100000.0f; 
	private float		speed = 0;
	/// <summary>
	/// Camera height in world units, set once in the index constructor as height plus the host
	/// player's starting y; UpdateCamera and SetUpRotation read this value, not height.
	/// </summary>
	private float		realHeight;
	/// <summary>
	/// Host player's height from the previous UpdateDistance call, truncated to a whole number; it
	/// tells rising from falling during a jump.
	/// </summary>
	private float		preheight;
	public CameraControl(){
		distance = 12.58f;
		height = 9.21f;
		heightSmoothLag = 0.2f;
		snapSmoothLag = 0.2f;
		snapMaxSpeed = 110.82f;
		clampHeadPositionScreenSpace = 0.75f;
		targetHeight = 100000;
	}
	
	public CameraControl (int index ,Quaternion rot) {
		distance = 12.58f;
		height = 9.21f;
		heightSmoothLag = 0.2f;
		snapSmoothLag = 0.2f;
		snapMaxSpeed = 110.82f;
		clampHeadPositionScreenSpace = 0.75f;
		targetHeight = 100000;
		CameraTransform = Camera.mainCamera.transform;
		playerNumber = index;
		height = (realHeight = height + G.PlayerMgr.GetHostPlayer().GetPosition().y);
		CameraTransform.rotation = rot;
		if (!CameraTransform) {
			Debug.LogError("Cant Found The Main Camera!");
		}
		Update(0);
	}
	
	public virtual void Release () {
		if (CameraTransform) {
			CameraTransform = null;
		}
	}
	
	

	public virtual void Update (float  deltaTime ) {
		Player  _target = G.PlayerMgr.GetHostPlayer();
		if (_target == null) {
			Debug.LogError("Player is null!");
		} else {
			UpdateCamera(_target,deltaTime);
		}
	}
	
	// 设置镜头
	private void UpdateCamera(Player _target,float deltaTime){

		Vector3	position = _target.GetPosition();
		float	currentAngle = this.CameraTransform.eulerAngles.y;
		float	wantedAngle = _target.GetRotation().eulerAngles.y;
		

		// 设置镜头高度
		this.CameraTransform.position = position;
		currentAngle = Mathf.SmoothDampAngle(currentAngle,wantedAngle,ref angleVelocity, snapSmoothLag, snapMaxSpeed);
		
		// Converts euler angles [currentAngle] around up axis to a quaternion
		// 设置镜头根据角色的高度上下移动
		Vector3 c = CameraTransform.position;
		c.y = realHeight;
		CameraTransform.position = c;
		// The camera is later pushed back along this yaw by (0.8 + sin(speed clamped to 0..90
		// degrees) / 2) times distance: with distance 12.58, speed 0 gives about 10.06 units and
		// speed 90 gives about 16.35.
		var rot = Quaternion.Euler(0,currentAngle, 0);
		
		//根据是否碰撞来计算镜头的距离
        UpdateDistance(_target,deltaTime);
	
		// Convert local space into world space.
		CameraTransform.position +=   rot * new Vector3(0,0,-0.8f - Mathf.Sin(Mathf.Clamp(speed, 0, 90) * Mathf.Deg2Rad) / 2) * distance ;
		SetUpRotation(position);
	}
	
	/// <summary>
	/// Sets the up rotation.
	/// </summary>
	public virtual void SetUpRotation (Vector3 centerPos) {
		Vector3	cameraPos = CameraTransform.position;
		Vector3	offsetToCenter = centerPos - cameraPos;
		
		// 计算Y轴镜头跟随角色的旋转角度
		Quaternion	yRotation = Quaternion.LookRotation(new Vector3(offsetToCenter.x, 0,offsetToCenter.z));
		
		// 计算 X 轴根据角色的高度的向上或则向下的旋转角度。
		Vector3	localDir = (Vector3.forward * distance) + (Vector3.down * realHeight);
		// The pitch tilts down by atan(realHeight / distance); with realHeight 9.21 and distance
		// 12.58 that is about 36 degrees.
		Quaternion	xRotation = Quaternion.LookRotation(localDir);
		
		//获得镜头的最总方向
		CameraTransform.rotation = yRotation * xRotation;
	}
	
	public virtual void UpdateDistance(Player _target,float deltaTime){
		if(_target != null){
			float nowSpeed = _target.GetNowSpeed();
			int nowhei = (int)_target.GetPosition().y;
			if(_target.GetHit()){
				// When hit, speed closes a third of its gap to the player's speed on each call,
				// e.g. 30 toward 18 becomes 26.
				speed-=((speed-nowSpeed)/3);
			}else if(_target.IsSpeedUp()){
				//增加速度慢慢变化
				speed+=(Mathf.Sin(nowSpeed*Mathf.Deg2Rad)*5);
				
			}else if(_target.IsJump()){
				// While jumping, the field of view widens at 50 degrees per second as long as the
				// truncated height is above the last call's, and otherwise narrows at 20 per
				// second, kept within 30 to 60; both rates use Time.deltaTime, not the deltaTime
				// argument.
				if(nowhei > preheight){
					Camera.mainCamera.fieldOfView = (Camera.mainCamera.fieldOfView + 50*Time.deltaTime);
				}
				else{
					float nowFOW = Camera.mainCamera.fieldOfView;
					Camera.mainCamera.fieldOfView = Mathf.Clamp((nowFOW - 20*Time.deltaTime),30,60);
				}
			}else{
				// Speed jumps up to the player's speed at once but drops by a fifth of the gap per
				// call, e.g. 30 toward 20 becomes 28.
				if(speed<nowSpeed){
					speed = nowSpeed;
				}else if(speed>nowSpeed){
					speed-= ((speed-nowSpeed)/5);
				}
				
				//视野放大
				if(Camera.mainCamera.fieldOfView< 60){
					Camera.mainCamera.fieldOfView = (Camera.mainCamera.fieldOfView + 50*Time.deltaTime);
				}else{
					Camera.mainCamera.fieldOfView = 60;
				}
			}
			preheight = nowhei;
		}
	}
	
	public virtual void SetHeight (float h) {
		height = h;
	}
	
	public virtual void SetDistance (float dis) {
		distance = dis;
	}
	
	public virtual void Main () {
	}
}
