/*
 * Debug toggle: holding A deactivates the object named Fish and its children, and holding B
 * reactivates it; the object is looked up once in Start.
 */
using UnityEngine;


public class Test2 : MonoBehaviour {
	
	public GameObject go = null;
	void Start () {
		go = GameObject.Find("Fish");
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey("a"))
		{
			if(go){
				go.SetActiveRecursively(false);
			}
		}
		if(Input.GetKey("b"))
		{
			if(go)
			{
				go.SetActiveRecursively(true);
			}
			else
			{
				Debug.Log(":");	
			}
		}
	}
}
