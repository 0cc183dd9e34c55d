/*
 * Debug keys for animations: holding A replays every Animation under this object while the root's
 * own animation is idle, and holding S starts the animation on the object named Red Ship1 if that
 * animation is not already playing.
 */
using UnityEngine;


public class test3 : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKey("a"))
		{
			Animation[] animators = this.transform.GetComponentsInChildren<Animation>();
			if(animators != null)
			{
				if(!this.transform.animation.isPlaying)
				{
					foreach(var sm in animators)
					{
						sm.Play();	
						Debug.Log("play again");
					}
				}
			}
		}
		
		if(Input.GetKey("s"))
		{
			GameObject go = GameObject.Find("Red Ship1");	
			
			if(go){
				if(!go.animation.isPlaying)
				go.animation.Play();
			}
		}
	}
}
