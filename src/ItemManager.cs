/*
 * Loads a level's items from config files under Configs/Items, each file name ending in the level
 * number, into one list of MoveItem and one list of StationaryItem, and updates them every frame.
 * Shadow races skip the Point, JuQingDian and trigger items. Three trigger items, FireWallItem,
 * ShuiLeiItem and JpyItem, start killed with reborn time -1. They are brought in only when the
 * UipDialog page reports a JuQingDian hit while its current rank is 1, and each pick takes one of
 * the three at random without repeats. Load only appends to the lists, so Release must run between
 * loads.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
[System.Serializable]
public class ItemManager{
	public ItemManager ()
	{
			MoveItemList = new  System.Collections.Generic.List<MoveItem>();
			StationaryItemList = new  System.Collections.Generic.List<StationaryItem>();
			numList = new  System.Collections.Generic.List<int>();
			bOpenNum = true;
	}

	/// <summary>
	/// Releases each item and then empties both lists. The list objects themselves are kept so the
	/// next Load can refill them.
	/// </summary>
	public virtual void Release (){
			if( MoveItemList!=null){
				
					IEnumerator iter = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(MoveItemList);
					while( iter.MoveNext())
					{
						MoveItem item = ((MoveItem)iter.Current);
						if( item!=null)
						{
							item.Release();
						}
					}
				
				MoveItemList.Clear();
			}

			if( StationaryItemList!=null){
				
					IEnumerator iter = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(StationaryItemList);
					while( iter.MoveNext())
					{
						StationaryItem item = ((StationaryItem)iter.Current);
						if( item!=null)
						{
							item.Release();
						}
					}
				
				StationaryItemList.Clear();
			}
	}

	public virtual void Load (int lvl){

			MoveItemPointReader mpr = new  MoveItemPointReader();
			StationaryItemPointReader spr = new  StationaryItemPointReader();
			
			// Each path joins a folder, a prefix and the level number; for example, level 3 reads
			// Configs/Items/Fishs/FishPos_3. A null result, whether from the reader or from the as
			// cast, makes that group be skipped below.
			MoveItemPoint[] mip = mpr.Load( (MOVE_ITEM_CONFIG_PATH+MOVE_ITEM_NAME+lvl)) as MoveItemPoint[];
			StationaryItemPoint[] sip = spr.Load( (STATIONARY_ITEM_CONFIG_PATH+STATIONARY_ITEM_ITEM_PATH+lvl)) as StationaryItemPoint[];
			
			//加载时光炸弹配置文件
			StationaryItemPoint[] timeBomb = spr.Load(STATIONARY_ITEM_CONFIG_PATH_TB + STATIONARY_ITEM_ITEM_PATH_TB + lvl) as StationaryItemPoint[];
			
			//加载Point配置文件
			StationaryItemPoint[] pointList = spr.Load(STATIONARY_ITEM_CONFIG_PATH_POINT + STATIONARY_ITEM_ITEM_PATH_POINT + lvl) as StationaryItemPoint[];
			//聚情点
			juq = spr.Load(STATIONARY_ITEM_CONFIG_PATH_JUQING + STATIONARY_ITEM_ITEM_PATH_JUQING + lvl) as StationaryItemPoint[];
			
			//加载水雷配置文件
			shuiLeiPoint = spr.Load(STATIONARY_ITEM_CONFIG_PATH_SL + STATIONARY_ITEM_ITEM_PATH_SL + lvl) as StationaryItemPoint[];
			//加载鸡跑鱼配置文件
			jiPaoYuPoint = mpr.Load(STATIONARY_ITEM_CONFIG_PATH_JPY + STATIONARY_ITEM_ITEM_PATH_JPY +lvl) as MoveItemPoint[];
			//加载火墙配置文件
			fireWallPoint = spr.Load(STATIONARY_ITEM_CONFIG_PATH_HQ + STATIONARY_ITEM_ITEM_PATH_HQ + lvl) as StationaryItemPoint[];
			
			// The trigger timers, flags and items are reset so a reload doesn't carry state over
			// from the previous race.
			bOpenNum = true;
			mItemTimePass = 0;
			isTriggerShuiLei = false;
			isTriggerFireWall = false;
			fireTime = 0;
			shuiLeiTime = 0;
			FireWallItem = null;
			ShuiLeiItem = null;
			JpyItem = null;

			int i = 0;
			if( mip!=null){
				i = 0;
				while( (i)<(mip.Length)){
					// The third argument is the loop index, which matches the item's position in
					// MoveItemList and so the index GetMoveItem takes.
					MoveItem mi = new  MoveItem("JiPaoYu",mip[i],i,"Fish",
						"YuBianDa");
					if( (mi)!=null){
						MoveItemList.Add(mi);
					}
					++i;
				}
			}
			
			if( sip!=null){
				i = 0;
				while( (i)<(sip.Length)){
					StationaryItem si = new  StationaryItem("ShuiLei", sip[i], i,"Bomb");
					if( (si)!=null){
						StationaryItemList.Add(si);
					}
					++i;
				}
			}
			
			// 加载 timebomb
			if( timeBomb != null)
			{
				// lastCount carries the numbering on from the groups added before. For example, 4
				// mines followed by 2 time bombs give the bombs indices 4 and 5, which match their
				// positions in StationaryItemList.
				lastCount = StationaryItemList.Count;
			
				i = 0;
				while( i < timeBomb.Length)
				{
					StationaryItem itm = new StationaryItem("ZhaDan", timeBomb[i], lastCount + i, "TimeBomb");
					if( (itm)!=null){
						StationaryItemList.Add(itm);
					}
					++i;
				}
			}

			// Shadow races get no Point, JuQingDian, fire wall, trigger mine or trigger fish
			// items.
			if ((!G.GetIsShadow()) && (null != pointList))
			{
				lastCount = StationaryItemList.Count;
				i = 0;
				while (i < pointList.Length)
				{
					StationaryItem item = new StationaryItem("P5", pointList[i], lastCount + i, "Point");
					if ((null != item))
					{
						StationaryItemList.Add(item);
					}
					++i;
				}
			}

			if( (!G.GetIsShadow() && juq != null))
			{
				lastCount = StationaryItemList.Count;

				i = 0;
				while( i < juq.Length)
				{
					StationaryItem itm = new StationaryItem("JuQingDian", juq[i], lastCount + i, "JuQingDian");
					if( (itm)!=null){
						StationaryItemList.Add(itm);
					}
					++i;
				}
			}

			if ((!G.GetIsShadow()) && (null != fireWallPoint))
			{
				lastCount = StationaryItemList.Count;
				// Only the first configured point is used. The item is added, given reborn time -1
				// and killed, so it starts out absent until Update triggers it.
				FireWallItem = new StationaryItem("FireWall", fireWallPoint[0], lastCount, "FireWall");
				if (null != FireWallItem)
				{
					StationaryItemList.Add( FireWallItem);
					FireWallItem.SetRebornTime(-1);
					FireWallItem.Kill();
				}
			}

			if ((!G.GetIsShadow()) && (null != shuiLeiPoint))
			{
				lastCount = StationaryItemList.Count;
				ShuiLeiItem = new StationaryItem("ShuiLei", shuiLeiPoint[0], lastCount, "Bomb");
				if (null != ShuiLeiItem)
				{
					StationaryItemList.Add(ShuiLeiItem);
					ShuiLeiItem.SetRebornTime(-1);
					ShuiLeiItem.Kill();
				}
			}

			if ((!G.GetIsShadow()) && (null != jiPaoYuPoint))
			{
				// The fish's index is the list count before it is added, which equals its position
				// in MoveItemList.
				JpyItem = new MoveItem("JiPaoYu", jiPaoYuPoint[0], MoveItemList.Count, "Fish", "YuBianDa");
				if (null != JpyItem)
				{
					MoveItemList.Add(JpyItem);
					JpyItem.SetRebornTime(-1);
					JpyItem.Kill();
				}
			}
			
			// Both readers are closed only after every config read above has finished.
			mpr.Close();
			spr.Close();
	}

	public virtual MoveItem GetMoveItem (int index){
			if( ( (index) < (0) ) || ( (index) >= (MoveItemList.Count) ) ){
				return null;
			}
			return MoveItemList[index];
	}

	public virtual StationaryItem GetStationaryItem (int index){
			if( ( (index) < (0) ) || ( (index) >= (StationaryItemList.Count) ) ){
				return null;
			}
			return StationaryItemList[index];
	}

	public virtual void Update (float deltaTime)
	{
			
				IEnumerator moveIter = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(MoveItemList);
				while( moveIter.MoveNext())
				{
					MoveItem e = ((MoveItem)moveIter.Current);
					e.Update(deltaTime);
				}
			
				IEnumerator stationaryIter = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(StationaryItemList);
				while( stationaryIter.MoveNext())
				{
					StationaryItem item = ((StationaryItem)stationaryIter.Current);
					// The fire wall check runs only for items whose GetmItem object exists, and
					// never in shadow races.
					if( ((item).GetmItem()) && (!G.GetIsShadow()))
					{
						if( ((((((item).GetmItem()).tag)==("FireWall")))  && (this.isTriggerFireWall==true)))
						{
							// fireTime counts Time.deltaTime, not the deltaTime argument. Once it
							// passes 22 seconds, the fire wall is killed again and the timer
							// restarts; isTriggerFireWall stays true, so the count starts over
							// from zero.
							fireTime = fireTime+Time.deltaTime;
							if( (fireTime > (22)))
							{
								if (FireWallItem != null)
								{
									FireWallItem.Kill();
									FireWallItem.SetRebornTime(-1);
								}
								fireTime = 0;
							}
						}
					}
					item.Update(deltaTime);
				}
			
				// The triggered mine's timer advances once per frame.
				if( this.isTriggerShuiLei==true)
				{
					// Once shuiLeiTime passes 8 seconds, the mine is shown again and the timer
					// restarts, and this repeats for as long as isTriggerShuiLei is true.
					shuiLeiTime = shuiLeiTime+Time.deltaTime;
					if( (shuiLeiTime > (8)))
					{
						if (ShuiLeiItem != null)
						{
							ShuiLeiItem.Show(true);
						}
						shuiLeiTime = 0;
					}
				}
			
			
			UipDialog uidlg = G.UiMgr.GetUiPageOnly("UipDialog") as UipDialog;
			// A pick needs the dialog page to exist, a non-shadow race, a pending JuQingDian hit
			// and a current rank of 1.
			if( ( ((uidlg)) && (!G.GetIsShadow()) ) && (uidlg.GetIsHitJuQingDian()==true)  && (uidlg.GetCurRank()==1)){
				if( this.bOpenNum==true)
				{
					// When the pool is marked empty it is refilled with 1, 2 and 3, so each
					// trigger kind is picked once before any kind repeats.
					numList.Clear();
					int i = 1;
					while( i < 4)
					{
						numList.Add(i);
						++i;
					}
					bOpenNum = false;
				}
				mItemTimePass = mItemTimePass+Time.deltaTime;
				// mItemTimePass grows only while a hit is pending, so the pick comes more than 3
				// seconds after the hit. SetIsHitJuQingDian(false) at the end clears the hit.
				if( (mItemTimePass > (3))){
					// Int Random.Range excludes its upper bound, so the index runs from 0 to Count
					// minus 1; for example, a pool of {1,3} yields either 1 or 3.
					itemType = numList[Random.Range(0, numList.Count)];
					Debug.LogWarning( ("---------itemType:"+itemType));
					switch (itemType)
					{
						// 1 is the mine, which is shown at once and starts its 8-second reshow
						// cycle.
						case 1:
							if (ShuiLeiItem != null)
							{
								isTriggerShuiLei=true;
								ShuiLeiItem.SetRebornTime(-1);
								ShuiLeiItem.Show(true);
							}
							break;
						// 2 only sets the fish's reborn time and does not call Show.
						case 2:
							if (JpyItem != null)
							{
								JpyItem.SetRebornTime(1f);
							}
							break;
						// 3 is the fire wall, which is shown at once and starts its 22-second
						// cycle.
						case 3:
							if (FireWallItem != null)
							{
								isTriggerFireWall=true;
								FireWallItem.SetRebornTime(0f);
								FireWallItem.Show(true);
							}
							break;
					}
					uidlg.SetUserHead(Random.Range(0, 5),2);
					// The dialog content id is 8 plus the type; for example, type 2 gives 10.
					uidlg.SetDialogContent(8, itemType + 8);
					if(numList.Count >0 )
						numList.Remove(itemType);
					if(numList.Count <=0)
					{
						// With all three kinds used, the pool is flagged for refilling on the next
						// hit.
						bOpenNum = true;
						itemType = 0;
					}
					mItemTimePass = 0;
					uidlg.SetIsHitJuQingDian(false);
				}
			}
	}

	public virtual void Main (){
			
	}

	private readonly string MOVE_ITEM_CONFIG_PATH = "Configs/Items/Fishs/";

	private readonly string MOVE_ITEM_NAME = "FishPos_";

	private readonly string STATIONARY_ITEM_CONFIG_PATH = "Configs/Items/Bombs/";

	private readonly string STATIONARY_ITEM_ITEM_PATH = "BombPos_";

	private readonly string STATIONARY_ITEM_CONFIG_PATH_TB = "Configs/Items/TimeBombs/";

	private readonly string STATIONARY_ITEM_ITEM_PATH_TB = "TimeBombPos_";

	private readonly string STATIONARY_ITEM_CONFIG_PATH_POINT = "Configs/Items/Points/";

	private readonly string STATIONARY_ITEM_ITEM_PATH_POINT = "PointPos_";

	private readonly string STATIONARY_ITEM_CONFIG_PATH_JUQING = "Configs/Items/JuQingDots/";

	private readonly string STATIONARY_ITEM_ITEM_PATH_JUQING = "JuQingPos_";

	private readonly string STATIONARY_ITEM_CONFIG_PATH_SL = "Configs/Items/TriggerItemPos/";

	private readonly string STATIONARY_ITEM_ITEM_PATH_SL = "ShuiLeiPos_";

	private readonly string STATIONARY_ITEM_CONFIG_PATH_JPY = "Configs/Items/TriggerItemPos/";

	private readonly string STATIONARY_ITEM_ITEM_PATH_JPY = "FishPos_";

	private readonly string STATIONARY_ITEM_CONFIG_PATH_HQ = "Configs/Items/TriggerItemPos/";

	private readonly string STATIONARY_ITEM_ITEM_PATH_HQ = "FireWall_";

	private StationaryItemPoint[] juq = null;

	private StationaryItemPoint[] shuiLeiPoint = null;

	private StationaryItemPoint[] fireWallPoint = null;

	private MoveItemPoint[] jiPaoYuPoint = null;

	private System.Collections.Generic.List<MoveItem> MoveItemList = null;

	private System.Collections.Generic.List<StationaryItem> StationaryItemList = null;

	private UipDialog uidlg = null;

	/// <summary>
	/// Running start index for the group being appended to StationaryItemList during Load.
	/// </summary>
	private int lastCount = 0;

	private StationaryItemControl sic = null;

	private float fireTime = 0;

	private float shuiLeiTime = 0;

	private StationaryItem FireWallItem = null;

	private StationaryItem ShuiLeiItem = null;

	private MoveItem JpyItem = null;

	private System.Collections.Generic.List<int> numList = null;

	/// <summary>
	/// True when numList has to be refilled before the next pick.
	/// </summary>
	private bool bOpenNum = true;

	private int itemType = 0;

	/// <summary>
	/// Seconds accumulated while a JuQingDian hit is pending; it resets after each pick.
	/// </summary>
	private float mItemTimePass = 0;

	private bool isTriggerShuiLei = false;

	private bool isTriggerFireWall = false;	
}
