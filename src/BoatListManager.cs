/*
 * Drives a boat preview: it finds the scene object named by LIST_NAME, keeps a camera and the
 * selected boat index, and shows only the child whose name matches that boat's entry in BOAT_TYPE.
 * The constructor takes the first camera. OnLoadSence drops the old references and looks them up
 * again, taking the second camera instead. SetBoat changes the selection and shows it again, and
 * Hide disables the camera and the whole list.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
[System.Serializable]
public class BoatListManager{
	public BoatListManager (){
		mBoatList = GameObject.Find( LIST_NAME);
		mCamera = Camera.allCameras[0];
		mCurBoat = PlayerData.CURBOAT;
		if( !mBoatList){
			Debug.LogError( ("Can't Found The "+LIST_NAME));
		}
		else if( !mCamera){
			Debug.LogError( "Can't Found The Camera");
		}
	}

	public virtual void Show (){
			Transform t = null;
				IEnumerator iter = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(mBoatList.transform);
				while( iter.MoveNext())
				{
					t = ((Transform)iter.Current);
					// Children are matched by exact name, so a child whose name is not in
					// BOAT_TYPE is always hidden. mCurBoat must be a valid BOAT_TYPE index here,
					// and only SetBoat checks it.
					if( ((t).name)==((string)BOAT_TYPE[mCurBoat]))
					{
						t.gameObject.SetActiveRecursively( true);
					}
					else
					{
						t.gameObject.SetActiveRecursively( false);
					}
				}
			
	}

	public virtual void OnLoadSence (){
			Release();
			mBoatList = GameObject.Find( LIST_NAME);
			mCamera = Camera.allCameras[1];
			mCurBoat = PlayerData.CURBOAT;
			if( !mBoatList){
				Debug.LogError( ("Can't Found The "+LIST_NAME));
			}
			else if( !mCamera){
				Debug.LogError( "Can't Found The Camera");
			}
	}

	public virtual void Hide (){
			mCamera.enabled = false;
			mBoatList.SetActiveRecursively( false);
	}

	public virtual void SetBoat (int boat){
			// An out-of-range index is ignored, and the current boat stays shown.
			if( ( (boat) < (0) ) || ( (boat) >= (BOAT_TYPE.Count) ) ){
				return;
			}
			mCurBoat = boat;
			Show();
	}

	public virtual void Release (){
			if( (mBoatList)){
				mBoatList = null;
			}
			if( (mCamera)){
				mCamera = null;
			}
	}

	public virtual void Main (){
			
	}

	private readonly string LIST_NAME = "BoatPreViewList";
	private readonly UnityScript.Lang.Array BOAT_TYPE = new UnityScript.Lang.Array(new object[]{"KaiXin","XiaoXin","CuXin","TianXin","HuaXin"});
	private int mCurBoat = 0;
	private GameObject mBoatList = null;
	private Camera mCamera = null;	
}
