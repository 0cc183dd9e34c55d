/*
 * Builds a playable boat from a prefab chosen by BoatName, seats a Character on its car body and,
 * for boat indices 0 to 4, loads eight effect prefabs into numbered slots. Each slot takes its
 * prefab name from EFFECT_TYPE and its mount node from EFFECT_BOND. Later calls switch these slots
 * on and off, toggle gravity and the box trigger, and report on the boat's bomb animation. The
 * three-argument constructor must run Init before any other method is used. Release tears
 * everything down, after which the instance holds no boat.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class Boat
{
	private readonly string BOAT_PATH;
	private readonly string EFFECT_PATH;
	private readonly string EFFECT_SHIP;
	private readonly string EFFECT_CHARACETER;
	private readonly string CHARACETER_SITE;
	private readonly string EFFECT_SITE;
	/// <summary>
	/// Indexed by the int value of BoatName, so the order must match that enum.
	/// </summary>
	private readonly UnityScript.Lang.Array BOAT_TYPE;
	/// <summary>
	/// Parallel to EFFECT_BOND: entry i names the prefab for effect slot i.
	/// </summary>
	private readonly UnityScript.Lang.Array EFFECT_TYPE;
	/// <summary>
	/// Mount node names under EFFECT_SITE. Its Count, 8, sets the size of effects, but Init mounts
	/// slots above 4 on the car body and ignores their entries here.
	/// </summary>
	public readonly UnityScript.Lang.Array EFFECT_BOND;
	private GameObject objBoat = null;
	private GameObject objBox = null;
	private Effect[] effects = null;
	private BoatName eBoat;
	private Character character = null;
	private Transform BoatBody = null;

	/// <summary>
	/// Sets only the constants. objBoat, effects and character stay null, so this form loads
	/// nothing.
	/// </summary>
	public Boat()
	{
		this.BOAT_PATH = "Boats/";
		this.EFFECT_PATH = "Effects/";
		this.EFFECT_SHIP = "Ship/";
		this.EFFECT_CHARACETER = "Prop/";
		this.CHARACETER_SITE = "Scene Root/MODE/carmode/carbody";
		this.EFFECT_SITE = "Scene Root/MODE/effect/";
		this.BOAT_TYPE = new UnityScript.Lang.Array(new object[] {
			"KaiXinTing",
			"XiaoXinTing",
			"CuXinTing",
			"TianXinTing",
			"HuaXinTing",
			"Red Shadow",
			"HuaXinTing Shadow",
			"Blue Shadow",
			"Orange Shadow"
		});
		this.EFFECT_TYPE = new UnityScript.Lang.Array(new object[] {
			"JianShuiHua",
			"JiaSu",
			"WaHaHa",
			"BaoZha",
			"P5D",
			"PiaoYiL",
			"PiaoYiR",
			"Flame2"
		});
		this.EFFECT_BOND = new UnityScript.Lang.Array(new object[] {
			"car_tail",
			"bottompipe_1",
			"bottompipe_1",
			"bottompipe_1",
			"bottompipe_1",
			"bottompipe_1",
			"bottompipe_1",
			"bottompipe_1"
		});
	}

	public Boat(BoatName boatname, CharacterName charactername, bool isHost)
	{
		this.BOAT_PATH = "Boats/";
		this.EFFECT_PATH = "Effects/";
		this.EFFECT_SHIP = "Ship/";
		this.EFFECT_CHARACETER = "Prop/";
		this.CHARACETER_SITE = "Scene Root/MODE/carmode/carbody";
		this.EFFECT_SITE = "Scene Root/MODE/effect/";
		this.BOAT_TYPE = new UnityScript.Lang.Array(new object[] {
			"KaiXinTing",
			"XiaoXinTing",
			"CuXinTing",
			"TianXinTing",
			"HuaXinTing",
			"Red Shadow",
			"HuaXinTing Shadow",
			"Blue Shadow",
			"Orange Shadow"
		});
		this.EFFECT_TYPE = new UnityScript.Lang.Array(new object[] {
			"JianShuiHua",
			"JiaSu",
			"WaHaHa",
			"BaoZha",
			"P5D",
			"PiaoYiL",
			"PiaoYiR",
			"Flame2"
		});
		this.EFFECT_BOND = new UnityScript.Lang.Array(new object[] {
			"car_tail",
			"bottompipe_1",
			"bottompipe_1",
			"bottompipe_1",
			"bottompipe_1",
			"bottompipe_1",
			"bottompipe_1",
			"bottompipe_1"
		});
		// Sized before Init runs, because Init writes effects[i] for every slot.
		this.effects = new Effect[this.EFFECT_BOND.Count];
		this.eBoat = boatname;
		// Created before Init because Init parents the character under the boat body.
		this.character = new Character(charactername);
		this.Init(isHost);
	}
	private void Init(bool isHost)
	{
		// Destroys any earlier boat so that a repeated Init does not leave a copy behind.
		if (this.objBoat)
		{
			UnityEngine.Object.Destroy(this.objBoat);
		}
		// For example, eBoat 0 loads "Boats/KaiXinTing".
		this.objBoat = ObjectLoader.LoadGameObject(this.BOAT_PATH + this.BOAT_TYPE[(int) this.eBoat]);
		this.BoatBody = objBoat.transform.Find(this.CHARACETER_SITE);
		if (!this.BoatBody)
		{
			Debug.LogError("Cant Found the boat!");
		}
		else
		{
			this.character.SetParent(this.BoatBody);
			// Indices above 4 are the last four BOAT_TYPE names. They keep the character but leave
			// every effects slot null.
			if ((int) this.eBoat > 4)
			{
				return;
			}
			if (!this.objBoat)
			{
				Debug.LogError("Can't Found The Boat");
			}
			for (int i = 0; i < this.EFFECT_BOND.Count; i++)
			{
				GameObject obj = null;
				// Slot 0 loads a different prefab for a non-host boat; every other slot uses the
				// same prefab for all boats.
				if (0 == i)
				{
					if (isHost)
					{
						obj = ObjectLoader.LoadGameObject(this.EFFECT_PATH + this.EFFECT_SHIP + this.EFFECT_TYPE[i]);
					}
					else
					{
						obj = ObjectLoader.LoadGameObject(this.EFFECT_PATH + this.EFFECT_SHIP + "AI-JianShuiHua");
					}
				}
				else
				{
					obj = ObjectLoader.LoadGameObject(this.EFFECT_PATH + this.EFFECT_SHIP + this.EFFECT_TYPE[i]);
				}
				if (obj)
				{
					Transform site = null;
					// On CUXING_TING, slots 5 to 7 are doubled in size.
					if ((BoatName.CUXING_TING == eBoat) && (i > 4))
					{
						obj.transform.localScale = new Vector3(2, 2, 2);
					}
					// Slots 5 to 7 hang on the car body, while slots 0 to 4 hang on their named
					// node under the effect root.
					if (i > 4)
					{
						site = this.objBoat.transform.Find(this.CHARACETER_SITE);
					}
					else
					{
						site = objBoat.transform.Find(this.EFFECT_SITE + this.EFFECT_BOND[i]);
					}
					obj.transform.parent = site;
					// Copies the world position so the effect sits exactly on its mount, whatever
					// offset the prefab had.
					obj.transform.position = site.position;
					effects[i] = new Effect();
					effects[i].SetEffect(obj);
					// Slot 0 stays shown with its animation and particles stopped. Every other
					// slot starts hidden until its toggle is called.
					if (0 == i)
					{
						effects[i].PlayAnimation(false);
						effects[i].PlayParticle(false);
					}
					else
					{
						effects[i].Show(false);
					}
				}
			}
		}
	}
	/// <summary>
	/// Must be called before SetNormalPhysics can switch the box collider; until then objBox is
	/// null and that step is skipped.
	/// </summary>
	public virtual void GetBox()
	{
		this.objBox = this.objBoat.transform.Find("Box").gameObject;
	}
	public virtual void SetDrag(float drag)
	{
		this.GetBoatTransform().rigidbody.drag = drag;
	}
	/// <summary>
	/// A null start point leaves the boat where it is.
	/// </summary>
	public virtual void SetStartPoint(StartPoint sp)
	{
		if (sp != null)
		{
			this.GetBoatTransform().position = sp.GetPoint();
			Vector3 normal = sp.GetNormal();
			// Flattening the normal keeps the boat level. For example, a normal of (1, 0.5, 0)
			// makes the boat face +x.
			normal.y = 0;
			this.GetBoatTransform().rotation = Quaternion.LookRotation(normal);
		}
	}
	/// <summary>
	/// Slot 0 is played through animation and particles; slots 1 to 6 are only shown or hidden by
	/// the methods below.
	/// </summary>
	public virtual void UpdateEffect(bool play)
	{
		this.effects[0].PlayAnimation(play);
		this.effects[0].PlayParticle(play);
	}
	/// <summary>
	/// Slot 7 can either play through its animation and particles here or simply be shown or hidden
	/// by BurnBoat.
	/// </summary>
	public virtual void UpdateFlameEffect(bool play)
	{
		this.effects[7].PlayAnimation(play);
		this.effects[7].PlayParticle(play);
	}
	public virtual void AddSpeed(bool play)
	{
		effects[1].Show(play);
	}
	public virtual void BurnBoat(bool play)
	{
		effects[7].Show(play);
	}
	public virtual void InGrass(bool play)
	{
		effects[2].Show(play);
	}
	public virtual void LeftDrift(bool play)
	{
		effects[5].Show(play);
	}
	public virtual void RightDrift(bool play)
	{
		effects[6].Show(play);
	}
	/// <summary>
	/// Shows slot 3 and starts the boat's own animation if it is idle. While play is true, gravity
	/// is off and the box becomes a trigger.
	/// </summary>
	public virtual void Bomb(bool play)
	{
		effects[3].Show(play);
		if (play && !objBoat.animation.isPlaying)
		{
			objBoat.animation.Play();
		}
		this.SetNormalPhysics(!play);
	}
	/// <summary>
	/// Returns true while the boat's animation plays. Once it has stopped, normal physics is
	/// restored and the second check reads the same stopped animation, so the result is false.
	/// </summary>
	public virtual bool IsBomb()
	{
		if (!objBoat.animation.isPlaying)
		{
			this.SetNormalPhysics(!objBoat.animation.isPlaying);
			if (objBoat.animation.isPlaying)
			{
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}
	public virtual void HideBomb()
	{
		effects[3].Show(false);
	}
	/// <summary>
	/// Slot 4 uses ShowCoin rather than Show, and IsPoint reads the same slot.
	/// </summary>
	public virtual void Point()
	{
		effects[4].ShowCoin(true);
	}
	public virtual bool IsPoint()
	{
		return effects[4].IsPlaying();
	}
	public virtual void HidePoint()
	{
		effects[4].ShowCoin(false);
	}
	public virtual float GetMass()
	{
		return this.objBoat.transform.rigidbody.mass;
	}
	public virtual Transform GetBoatTransform()
	{
		return this.objBoat.transform;
	}
	public virtual Transform GetBoatBodyTransform()
	{
		return this.BoatBody;
	}
	public virtual Character GetCharacter()
	{
		return this.character;
	}
	public virtual GameObject GetObject()
	{
		return this.objBoat;
	}
	/// <summary>
	/// Releases the character and each effect, then destroys the boat object and clears every
	/// reference.
	/// </summary>
	public virtual void Release()
	{
		this.character.Release();
		if (BoatBody)
		{
			BoatBody = null;
		}
		for (int i = 0; i < this.effects.Length; i++)
		{
			if (this.effects[i] != null)
			{
				this.effects[i].Release();
				this.effects[i] = null;
			}
		}
		UnityEngine.Object.Destroy(this.objBoat);
		this.effects = null;
		this.objBoat = null;
		this.objBox = null;
	}
	/// <summary>
	/// Returns null when no boat object is loaded.
	/// </summary>
	public virtual Component AddComponent(String Component_Name)
	{
		if (!this.objBoat)
		{
			return null;
		}
		return this.objBoat.AddComponent(Component_Name);
	}
	/// <summary>
	/// When normal is true, gravity is on and the box is solid. When it is false, gravity is off
	/// and the box turns into a trigger.
	/// </summary>
	public virtual void SetNormalPhysics(bool normal)
	{
		if (this.objBoat)
		{
			this.objBoat.rigidbody.useGravity = normal;
		}
		if (this.objBox)
		{
			BoxCollider box = (BoxCollider)this.objBox.GetComponent("BoxCollider");
			box.isTrigger = !normal;
		}
	}
	public virtual void Invincible(bool show)
	{
		// Toggles every MeshRenderer under the car body together with the character, so the hull
		// and rider appear or vanish as one.
		MeshRenderer[] meshes = this.BoatBody.GetComponentsInChildren<MeshRenderer>();
		if (meshes != null)
		{
			for (int i = 0; i < meshes.Length; i++)
			{
				meshes[i].enabled = show;
			}
		}
		this.character.Show(show);
	}
	public virtual void Main()
	{
	}
} // Boat
