/*
 * Drives one game scene. Awake loads the UI pages, sets per-layer culling on the main camera and
 * notifies the sound managers. The Start coroutine loads the map, may start music, waits one
 * second, shows the countdown, screen-button and control pages and then sets bInit. Update,
 * FixedUpdate and OnGUI do nothing until bInit is set, then pass each frame on to the global
 * managers in G.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SceneScript : MonoBehaviour
{
	//=====================================================
	//	开始前初始化
	//=====================================================
	public virtual void Awake () 
	{
		G.UiMgr.LoadUiPageOnLoadScene();

		// Only layer 9 gets a cull distance, 60; the other 31 entries stay 0, which Unity reads as
		// the camera's far clip plane.
		float[] distances = new float[32]; //不同层裁剪距离
		distances[9] = 60; //远景
		
		UnityEngine.Camera.mainCamera.layerCullDistances = distances;
		
		G.SoundMgr.OnChangeSceneListener();
		
		G.BgMPlayerMgr.OnChangeScene();
	}
	
	//=====================================================
	//	异步初始化
	//=====================================================
	public virtual IEnumerator Start () 
	{
		G.MapMgr.LoadMap();
		
		if(GameParam.MUSIC_ON)
			G.BgMPlayerMgr.Play((ESndBgMusic)((Time.frameCount % 2) + 1));
		
		//等待载入图片
		yield return new WaitForSeconds(1);
		//倒计时
		G.UiMgr.GetUiPage("UipTimeCountDown").Show();
		//野怪Button
		G.UiMgr.GetUiPage("UipScreenButton").Show();
		//可控制按钮
		G.UiMgr.GetUiPage("UipControl").Show();
		
		//完成
		bInit = true;
	}
	
	
	//=====================================================
	//	游戏主循环
	//=====================================================
	public virtual void Update () 
	{
		//初始化完成
		if(bInit)
		{
			float deltaTime = Time.deltaTime;
			
			if(G.UiMgr != null) G.UiMgr.Update(deltaTime);
			if(G.EffectMgr != null) G.EffectMgr.Update(deltaTime);
			
			G.PlayerMgr.Update(deltaTime);
			
			// The map updates only once the race has begun, while players update every frame
			// regardless.
			if (G.RhMgr.IsBeginRace())
				G.MapMgr.Update(deltaTime);
			
			// Forces a full garbage collection on every 30th frame.
			if (Time.frameCount % 30 == 0)
				System.GC.Collect();
		}
	}
	
	//=====================================================
	//	物理运算
	//=====================================================
	public virtual void FixedUpdate () 
	{
		//初始化完成
		if(bInit)
		{
			float deltaTime = Time.fixedDeltaTime;
			
			// Physics for players and map runs only after the race has begun and while a player
			// array exists.
			if(G.RhMgr.IsBeginRace() && G.PlayerMgr.GetAllPlayerArray() != null)
			{
				G.PlayerMgr.FixedUpdate(deltaTime);
				G.MapMgr.FixedUpdate(deltaTime);
			}	
			
		}
	}
	
	//=====================================================
	//	GUI主循环
	//=====================================================
	public virtual void OnGUI()
	{
		//初始化完成
		if(bInit)
		{
			if(G.UiMgr != null) G.UiMgr.OnGUI();
		}
	}
	
	//=====================================================
	//	资源释放
	//=====================================================
	public virtual void OnDestroy ()
	{
		
	}
	
	//游戏初始化完成标识
	private  bool  bInit;
}
