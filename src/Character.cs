/*
 * Loads one playable character model from resources and drives its animation. The selecting
 * constructor builds the resource path from the name table, instantiates the model through
 * ObjectLoader and picks up its Animation component. Play crossfades to the clip named in the
 * action table for a CharacterAction. The parameterless constructor loads nothing, so the
 * model-based methods depend on the selecting constructor.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Character{
	// const 
	// 角色文件路径
	private readonly string		CHARACTER_PATH ;
	//角色的名字
	private readonly Array		CHARACTER_NAME ;
	//角色动画名字
	private readonly Array		CHARACTER_ACTION;
	
	//成员变量
	private Animation		Ani;
	// 角色对象
	private GameObject		objCharacter;
	//标记当前角色
	private CharacterName	eSelect ;
	// 角色特效
	private Effect[] effects;
	public Character(){
		CHARACTER_PATH = "Characters/";
		CHARACTER_NAME = new Array(new object[] {"KaiXin","XiaoXin","CuXin","TianXin","HuaXin","Joystick Shadow","HuaXin Shadow","Flabby Shadow","Sweety Shadow","KaiXin NB","XiaoXin NB","CuXin NB","TianXin NB","HuaXin NB"});
		CHARACTER_ACTION = new Array(new object[] {"drive", "speedup","turnleft", "turnright"});
	}
	
	public Character (CharacterName sel) {
		CHARACTER_PATH = "Characters/";
		CHARACTER_NAME = new Array(new object[] {"KaiXin","XiaoXin","CuXin","TianXin","HuaXin","Joystick Shadow","HuaXin Shadow","Flabby Shadow","Sweety Shadow","KaiXin NB","XiaoXin NB","CuXin NB","TianXin NB","HuaXin NB"});
		CHARACTER_ACTION = new Array(new object[] {"drive", "speedup","turnleft", "turnright"});
		eSelect=sel;
		Init();
	}

	private void Init () {
		// The CharacterName value indexes the fourteen-entry name table directly, so the name at
		// that position is the one loaded.
		objCharacter = ObjectLoader.LoadGameObject(CHARACTER_PATH + CHARACTER_NAME[(int) eSelect]);
		if (!objCharacter) {
			Debug.LogError("Cant Found the Character" + eSelect );
		} else {
			Ani = objCharacter.GetComponent(typeof(Animation )) as Animation ;
			if (!Ani) {
				Debug.LogError("The Character hadn\'t Animation");
			}
		}
	}
	
	public virtual void Play (CharacterAction action) {
		// play the animation
		if (Ani){
			Ani.CrossFade(CHARACTER_ACTION[(int) action].ToString());
		}
	}
	
	public virtual void SetParent (Transform parent) {
		// up my position
		objCharacter.transform.parent = parent;
		// Adds the parent's world position to the model's current world position instead of
		// zeroing it, then forces a -90 degree X rotation whatever the parent's rotation is.
		objCharacter.transform.position = objCharacter.transform.position + parent.position;
		objCharacter.transform.rotation = Quaternion.Euler(-90,0,0);
	}
	
	public virtual GameObject GetCharacterObj () {
		return objCharacter;
	}
	
	public virtual void Release () {
		Ani = null;
		objCharacter.transform.parent = null;
		UnityEngine.GameObject.Destroy(objCharacter);
		objCharacter = null;
	}
	

	public virtual void Show (bool show) {
		SkinnedMeshRenderer[] rl = objCharacter.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (rl != null) {
			foreach (SkinnedMeshRenderer r in rl){
				r.enabled = show;
			}
		}
	}
	
	public virtual void Main () {
	}
}
