/*
 * Debug driver for one moving object. Start reads the first entry of the fish position config,
 * aims the object along its direction and adds a BoxCollider. Update moves it while alive and
 * hides it when space is held or it comes within 1 unit of the end point. After reborn seconds
 * hidden it returns to the start point and shows again. OnGUI overwrites speed and reborn through
 * scrollbars on every GUI pass.
 */
using UnityEngine;


public class test : MonoBehaviour {
	
	Vector3 oldPos;
	
	public  float speed;
	public  float reborn;
	
	bool alive = true;
	Vector3 start;
	Vector3 end;
	Vector3 Direct;
	
	float deadTime;
	
	public BoxCollider box;
	
	// Use this for initialization
	void Start () {
		MoveItemPointReader mipReader = new MoveItemPointReader();
		// Only the first entry of the loaded array is used.
		MoveItemPoint[] mip = mipReader.Load("Configs/Items/Fishs/FishPos");
		
		start =  mip[0].mStartPos;
		end =  mip[0].mEndPos;
		Direct = mip[0].mDirection;
		speed = mip[0].mSpeed;
		reborn = mip[0].mReborn;
		
		transform.rotation = Quaternion.LookRotation(Direct);
		
		// oldPos is the config start point that Reset moves back to; Start itself does not move
		// the object there.
		oldPos = start;
		box = this.transform.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		float deltaTime = Time.deltaTime;
		
		if(alive)
			transform.position = transform.position + speed * Direct * deltaTime;
		
		GetInput();
		Check(deltaTime);
	}
	
	
	void OnGUI()
	{
		GUI.color = Color.black;
		GUI.Label(new Rect(140, 0, 100, 20), "speed : ");
		GUI.Label(new Rect(200, 0, 100, 20),  speed + "");
		speed = GUI.HorizontalScrollbar(new Rect(240, 0, 100, 20), speed, 0.2f, 0, 51);
		
		
		GUI.Label(new Rect(350, 0, 100, 20), "reborn : ");
		GUI.Label(new Rect(410, 0, 100, 20),  reborn + "");
		reborn = GUI.HorizontalScrollbar(new Rect(450, 0, 100, 20), reborn, 0.2f, 0, 11);
	}
	
	void GetInput()
	{
		if(Input.GetKey("space"))
		{
			// alive must be false before Kill, because Kill copies alive onto each renderer's
			// enabled flag.
			alive = false;
			
			Kill();
		}
	}
	
	void Check(float deltaTime)
	{
		if(!alive){
			// deadTime grows only while hidden; with reborn 3, the object reappears on the first
			// frame the total passes 3 seconds.
			deadTime += deltaTime;
		}
		
		if(deadTime > reborn)
		{
			deadTime = 0;
			Reset();
		}
		
		// A squared distance under 1 means within 1 unit of the end point, with no square root
		// needed.
		if((transform.position - end).sqrMagnitude < 1.0f)
		{
			if(alive){
				alive = false;
				
				Kill();
			}
		}
	}
	
	public void Kill()
	{
		MeshRenderer[] mr = this.transform.GetComponentsInChildren<MeshRenderer>();
		if(mr != null)
		{
				foreach(var sm in mr)
					sm.enabled = alive;
		}
	}
	
	public void Reset()
	{
		transform.position = oldPos;
		alive = true;
		
		MeshRenderer[] mr = this.transform.GetComponentsInChildren<MeshRenderer>();
		if(mr != null)
		{
				foreach(var sm in mr)
					sm.enabled = alive;
		}
		
	}
}
