/*
 * Measures frame rate in real time and draws it at the top right together with the quality level,
 * screen size and a version label. Update adds each frame's instantaneous rate. Once
 * updateInterval seconds pass, it stores the average over that interval and starts over.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShowFPS : MonoBehaviour{
	// Variable 
	// 间隔时间
	public float  updateInterval  ;
	//延迟累积数量
	private float  accum  ;
	//帧数统计
	private int frames ;
	//间隔延迟
	private float  timeleft ;
	//统计每秒 fps
	private float fps;
	//最近的样本统计
	private double  lastSample  ;
	//count有效的统计次数
	private int  gotIntervals ;
	//版本信息
	private string version;

	// Function 
	public ShowFPS () {
		updateInterval = 1.0f;
		fps = 15;
		version = "beta 1.1";
	}

	public virtual void  Start () {
		timeleft = updateInterval;
		lastSample = Time.realtimeSinceStartup;
	}

	public virtual float GetFPS () {
		return fps ;
	}

	public virtual bool HasFPS () {
		// True only after three completed intervals; before the first one, GetFPS returns the
		// starting value 15.
		return gotIntervals > 2 ;
	}

	// Update FPS in every frame
	public virtual void Update () {
		frames++;
		//延迟始终
		float nowSample = Time.realtimeSinceStartup;
		double deltaSample = nowSample - this.lastSample ;
		this.lastSample = nowSample;
		//更新时间间隔延迟
		this.timeleft = (float)(this.timeleft - deltaSample) ;
		// Example: 50 frames of 0.02 s each add 50 apiece and use up exactly 1 s of timeleft, so
		// the stored rate becomes 2500 / 50 = 50.
		this.accum += (float)(1 / deltaSample);
		
		//每秒钟更新淡入
		if(this.timeleft <= 0.0f){
			//统计一秒钟平均每秒的fps
			this.fps = this.accum/this.frames;
			this.timeleft = this.updateInterval;
			this.accum = 0;
			this.frames = 0;
			this.gotIntervals++;
		}
		
	}

	//显示fps	
	public virtual void OnGUI () {
		GUI.depth = 0;
		GUI.Box(new Rect(Screen.width - 240 ,0,240,20),fps.ToString("f2") + " | " +
			QualitySettings.currentLevel + " | "  +
			Screen.width +"," + Screen.height + " | " +
			this.version 
		);
	}
	
	// main function
	public virtual void Main () {
	}
}
