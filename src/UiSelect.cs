/*
 * A scrollable list of rows of one kind, levels or boats. Each row is a UiButtonEx paired by index
 * with a data record; level rows also get their own copied time and score displays. Rows are added
 * first, then CalculateContainRect lays them out and sizes the scroll content. Tick feeds drag and
 * fling from UiScrollTouch into mScrollPosition or UiScrollAnim, turns a row click into a
 * selection, scrolls that row into view, notifies whether it is unlocked and plays a click sound.
 * Draw renders everything inside a GUI scroll view and can drop clicks that ended a drag.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UiSelect : UiControl {
	
	/// <summary>
	/// Extra pixels added below the last row in the content height.
	/// </summary>
	public readonly int nListEndHgiht;
	
	public UiRect rectContainRect;
	
	public UiRect rectLevelRect;
	
	public UiRect rectNameRece;
	
	public UiOffset offContainOffset;
	
	public UiRect offsetDeltails;
	
	public Texture2D texBtnNormal;
	
	public Texture2D texBtnHover;
	
	public Texture2D texBtnPressed;
	
	public Texture2D texSelected;
	
	public UiOffset texSelectedOffset;
	
	public UiRect texSelectedRect;
	
	public Texture2D texStarBg;
	
	public UiOffset offStarBgOffset;
	
	public Texture2D texStarImage;
	
	public UiOffset offStarImageOffset;
	
	public int nStarImageInv;
	
	public Texture2D texLockImage;
	
	public UiRect rectLockImage;
	
	public UiOffset offLockImageOffset;
	
	public UiOffset offTitleImageOffset;
	
	public UiTimeCount uiNumber = null;
	
	public UiRect TimeOffset;
	
	public UiNumber mPoint;
	
	public UiRect PointOffset;
	
	public bool bAutoRoll;
	
	private int mCurSelected;
	
	/// <summary>
	/// The selection seen by the last Tick; a difference from mCurSelected triggers the change
	/// handling.
	/// </summary>
	private int mOldSelected;
	
	private Vector2 mScrollPosition;
	
	private UiScrollAnim mScrollAnim;
	
	private UiScrollTouch mScrollTouch;
	
	private bool bMoveState = false;
	
	/// <summary>
	/// Whichever of the two data lists is non-null sets the list's kind; levels are checked first.
	/// </summary>
	private List<LevelData> listLevelData;
	
	private List<BoatData> listBoatData;
	
	private List<UiButtonEx> listButtonList;
	
	private List<UiTimeCount> listTimeList;
	
	private List<UiNumber> listPointList;
	
	private IUiChangeSelectNotify mNotify;
	
	public UiSelect () : base()
	{
		nListEndHgiht = 16;
		
		mScrollPosition = Vector2.zero;
		
		mScrollAnim = new UiScrollAnim ();
		
		mScrollTouch = new UiScrollTouch ();

		listButtonList = new List<UiButtonEx>();
	}
	
	public override void Init ()
	{
		mScrollTouch.StartTouch (GetUiRect());
	}
	
	public virtual void SetNotify (IUiChangeSelectNotify notify)
	{
		mNotify = notify;
	}
	
	public virtual int GetCurSel ()
	{
		return mCurSelected;
	}
	
	public virtual void SetCurSel (int sel)
	{
		// An index outside the current rows clears the selection to -1, which Tick's change check
		// skips. A valid index sets bAutoRoll, so the next Draw jumps to that row.
		if (sel != -1 && sel >= 0 && sel < listButtonList.Count)	
		{
			mCurSelected = sel;
			
			bAutoRoll = true;
		}
		else
		{
			mCurSelected = -1;
		}
	}
	
	public virtual int GetItemCount ()
	{
		return listButtonList.Count;
	}
	
	public virtual void AddBoatDataControl (int boat)
	{
		if (listBoatData == null)
			listBoatData = new List<BoatData>();
		
		BoatData data = G.BoatDataMgr.GetBoatData (boat);
		
		UiButtonEx btn = new UiButtonEx ();
		
		btn.SetTextureNormal (texBtnNormal);
		
		btn.SetTextureHover (texBtnHover);
		
		btn.SetTexturePressed (texBtnPressed);
		
		// The y set here is replaced later by CalculateContainRect; width and height come from
		// texSelectedRect so the button and the highlight match.
		btn.SetRect (offContainOffset.x, offContainOffset.y, texSelectedRect.width, texSelectedRect.height);
		
		btn._autoFitSize = false;

		listBoatData.Add (data);
		
		listButtonList.Add (btn);

	}
	
	public virtual void AddLevelDataControl (int lvl)
	{
		if (listLevelData == null)
			listLevelData = new List<LevelData>();
		
		LevelData data = G.LevelMgr.GetLevelData (lvl);
		
		UiButtonEx btn = new UiButtonEx ();
		
		btn.SetTextureNormal (texBtnNormal);
		
		btn.SetTextureHover (texBtnHover);
		
		btn.SetTexturePressed (texBtnPressed);
		
		btn.SetRect (offContainOffset.x, offContainOffset.y, texSelectedRect.width, texSelectedRect.height);
		
		btn._autoFitSize = false;
		
		listLevelData.Add (data);
		
		listButtonList.Add (btn);
		
		if (listTimeList == null)
		listTimeList = new List<UiTimeCount>();
		
		if (listPointList == null)
			listPointList = new List<UiNumber>();
		
		UiTimeCount rowTime = new UiTimeCount();
		
		// Each level row gets its own time and score display copied from the uiNumber and mPoint
		// templates, stored at the same index as its button.
		rowTime.CopyFrom (uiNumber);
		
		UiNumber rowPoints = new UiNumber();
		
		rowPoints.CopyFrom (mPoint);
		
		listPointList.Add (rowPoints);
		
		listTimeList.Add (rowTime);
	}
	
	public virtual void SetLock (int index, bool islock)
	{
		// Bounds come from the level list, so these setters work only once level rows have been
		// added.
		if (index < 0 || index >= listLevelData.Count) return ;
		
		listLevelData[index].bIsLock = islock;

	}
	
	public virtual void UpdateData (int index, int time)
	{
		if (index < 0 || index >= listLevelData.Count) return ;
		
		listLevelData[index].nBestTime = time;
	}
	
	public virtual void CalculateContainRect ()
	{
		rectContainRect.width = 0;
		rectContainRect.height = 0;
		
		int ypos = offContainOffset.y;
		
		int maxwidth = 0;
		
		for (int i = 0; i < listButtonList.Count; ++ i)
		{
			// Each row sits one row height plus 5 px below the previous one: a top offset of 10
			// and row height 60 put rows at 10, 75 and 140.
			listButtonList[i].SetY (ypos + i * 5);
			
			ypos += texSelectedRect.height;
			
			rectContainRect.height += texSelectedRect.height + 5;
			
			if (listButtonList[i].GetWidth () > maxwidth)
				maxwidth = texSelectedRect.width;
			
			rectContainRect.width = maxwidth + (offContainOffset.x << 1);
		}
		
		// Content height is rows × (row height + 5), plus twice the top offset, plus
		// nListEndHgiht. Example: 3 rows of 60 with offset 10 give 195 + 20 + 16 = 231. With no
		// rows the height is just the padding.
		rectContainRect.height += offContainOffset.y << 1;
		
		rectContainRect.height += nListEndHgiht;
	}
	
	public override void Tick (float deltaTime)
	{
		// Nothing happens until Init has started touch listening.
		if (mScrollTouch.IsListen () == false) return ;
			
		bool bRetTouchBckup = mScrollTouch.IsTouch ();
		
		mScrollTouch.Tick (deltaTime);
		
		bool bRetTouch = mScrollTouch.IsTouch ();

		// A touch that begins this tick stops any running scroll animation so the finger takes
		// over.
		if (bRetTouchBckup == false)
		{
			if (bRetTouch == true)
			{
				if (mScrollAnim != null)
				mScrollAnim.StopScroll ();
			}
		}
		
		if (mScrollTouch.IsMoveY())
		{
			mScrollPosition.y += mScrollTouch.GetMoveY ();
		}
		
		if (mScrollTouch.GetLastRunInfoY().IsRun ())
		{
			// A fling starts an animation from the current position, moving by the fling distance
			// over the fling time; resetting the run info makes it start only once.
			mScrollAnim.StartScroll (mScrollPosition.y, mScrollPosition.y + mScrollTouch.GetLastRunInfoY().GetRunDistance(),
								 mScrollTouch.GetLastRunInfoY().GetRunTime());
			mScrollTouch.ResetRunTouchY();
		}
		
		for (int i = 0; i < listButtonList.Count; ++ i)
		{
			if (listButtonList[i].IsClick () == true)
			{
				// Clicking the row that is already selected only scrolls it back into view; the
				// break handles at most one click per tick.
				if (mCurSelected == i)
				ShowItem (i);
				
				mCurSelected = i;

				listButtonList[i].ResetClick ();
				break;
			}
		}
		
		if (mCurSelected != mOldSelected && mCurSelected != -1)
		{
			ShowItem (mCurSelected);
			
			bool bCanSelect = false;
			
			// The data lists share the buttons' indices, so mCurSelected picks the matching
			// record.
			if (listLevelData != null)
				bCanSelect = !listLevelData[mCurSelected].bIsLock;
			else if (listBoatData != null)
				bCanSelect = !listBoatData[mCurSelected].bIsLock;
			
			mOldSelected = mCurSelected;
			
			if (mNotify != null)
				mNotify.OnChange (this, bCanSelect);
		
			if (GameParam.SOUND_ON == true)
			G.SoundMgr.PlayGuiSound (ESndUiSound.ButtonClick);
		}
		
		// The animation runs last, so while it is active it decides the position for this tick.
		if (mScrollAnim.IsScrolling ())
		{
			
			mScrollAnim.Tick (deltaTime);
			
			mScrollPosition.y = mScrollAnim.GetCurValue ();
		}
	}
	
	protected override void Draw (UiRenderState renderState)
	{
		bool bIgnoreClick = false;

		// A mouse-up inside the control that ends a touch which moved is a drag, not a tap.
		// bIgnoreClick makes the row loops below drop any click flag the buttons hold, and
		// resetting the touch limits this to one event.
		if (Event.current.type == EventType.MouseUp)
		{
			UiRect rect = GetUiRect ();
			
			if (rect.IsPointInRect (Event.current.mousePosition))
			{	
				if (mScrollTouch.GetLastTouchY().IsEnd ())
				{
					if (mScrollTouch.GetLastTouchY().HasMoved ())
					{
						bIgnoreClick = true;
			
						mScrollTouch.ResetLastTouchY ();
					}
				}
			}
		}
		
		Vector2 scrollpos = GUI.BeginScrollView (GetRect(), mScrollPosition, rectContainRect.ToRect ());
		
		// A change returned by the scroll view, such as from its scrollbar or the wheel, takes
		// priority over a running animation.
		if (scrollpos != mScrollPosition)
		{
			if (mScrollAnim.IsScrolling ())
				mScrollAnim.StopScroll ();
			
			mScrollPosition = scrollpos;
		}
		
		for (int i = 0; i < listButtonList.Count; ++ i)
		{
			// Buttons render inside the scroll view, so their positions are content coordinates.
			listButtonList[i].Render (renderState);
		}	
		
		if (mCurSelected != -1 && mCurSelected >= 0 && mCurSelected < listButtonList.Count)
		GUI.DrawTexture (new Rect (listButtonList[mCurSelected].GetX() + texSelectedOffset.x,
								   listButtonList[mCurSelected].GetY() + texSelectedOffset.y,
								   texSelectedRect.width, texSelectedRect.height),
								   texSelected, ScaleMode.StretchToFill, true);
		
		if (bAutoRoll)
		{
			// Row i's top is (row height + 5) × i, so height 60 and index 3 give 195. Because this
			// is set after BeginScrollView, it shows from the next Draw.
			mScrollPosition.y = (texSelectedRect.height + 5) * mCurSelected;
			
			bAutoRoll = false;
		}
		
		if (listLevelData != null)
		{
			DrawLevel (bIgnoreClick, renderState);
		}
		else if (listBoatData != null)
		{
			DrawBoat (bIgnoreClick);
		}
		
		GUI.EndScrollView ();
		
	}
	
	private void ShowItem (int index)
	{
		if (index < 0 || index >= listButtonList.Count) return ;
		
		float yoffsetscroll = 0;
										  
		// A row above the view is scrolled to its top; a row below it is scrolled until its bottom
		// meets the view's bottom. Each scroll takes 0.4 s and is adjusted by half the highlight's
		// y offset. Example: a view 300 high, a row at 400 that is 60 high, and zero offset give
		// 400 + 60 - 300 = 160.
		if (listButtonList[index].GetY() < mScrollPosition.y)
		{
			yoffsetscroll = listButtonList[index].GetY () + (texSelectedOffset.y >> 1);
		
			mScrollAnim.StartScroll (mScrollPosition.y, yoffsetscroll, 0.4f);
		}	
		else if (listButtonList[index].GetY () + listButtonList[index].GetHeight() > mScrollPosition.y + GetHeight ())
		{
			yoffsetscroll = listButtonList[index].GetY() + listButtonList[index].GetHeight()
							- GetHeight () - (texSelectedOffset.y >> 1);

			mScrollAnim.StartScroll (mScrollPosition.y, yoffsetscroll, 0.4f);
		}
	}
	
	private void DrawLevel (bool bIgnoreClick, UiRenderState renderState)
	{
		for (int i = 0; i < listButtonList.Count; i ++)
		{
			if (listLevelData[i].texTitle)
			GUI.DrawTexture (new Rect (listButtonList[i].GetX() + rectLevelRect.x,
									listButtonList[i].GetY() + rectLevelRect.y,
									rectLevelRect.width,
									rectLevelRect.height), listLevelData[i].texTitle, ScaleMode.StretchToFill, true);
		
			// The lock icon is placed from rectLockImage, stepping offLockImageOffset.y per row
			// with row 1 at the base, not from the row's button.
			if (listLevelData[i].bIsLock && texLockImage)
			GUI.DrawTexture (new Rect (	rectLockImage.x + offLockImageOffset.x,
									rectLockImage.y + offLockImageOffset.y * (i-1),
									rectLockImage.width,
									rectLockImage.height), texLockImage, ScaleMode.StretchToFill, true);
		
			if (listLevelData[i].texDeltail)
			GUI.DrawTexture (new Rect(listButtonList[i].GetX() + offsetDeltails.x,
									listButtonList[i].GetY () + offsetDeltails.y,
									rectNameRece.width,
									rectNameRece.height), listLevelData[i].texDeltail, ScaleMode.StretchToFill, true);
			
			// Time and score displays are repositioned relative to their row and refreshed from
			// the record on every draw.
			listTimeList[i].SetRect (new Rect (listButtonList[i].GetX() + TimeOffset.x,
												listButtonList[i].GetY () + TimeOffset.y,
												TimeOffset.width,
												TimeOffset.height));
			
			listTimeList[i].SetTime (listLevelData[i].nBestTime);
			
			listTimeList[i].Render (renderState);
			
			listPointList[i].SetRect (new Rect (listButtonList[i].GetX() + PointOffset.x,
												listButtonList[i].GetY () + PointOffset.y,
												PointOffset.width,
												PointOffset.height));
			
			listPointList[i].SetCurValue ((uint)listLevelData[i].nBestPoint);
			
			listPointList[i].Render (renderState);
		
			// The button set its click flag while rendering earlier in this Draw; clearing it here
			// stops Tick from treating the drag as a selection.
			if (bIgnoreClick)
			{	
				if (listButtonList[i].IsClick () == true)
				listButtonList[i].ResetClick ();
			}
		}
	}
	
	private void DrawBoat (bool bIgnoreClick)
	{
		for (int i = 0; i < listButtonList.Count; i ++)
		{
			if (listBoatData[i].texTitle)
			GUI.DrawTexture (new Rect (listButtonList[i].GetX() + rectLevelRect.x,
									listButtonList[i].GetY() + rectLevelRect.y,
									rectLevelRect.width,
									rectLevelRect.height), listBoatData[i].texTitle, ScaleMode.StretchToFill, true);
		
			if (listBoatData[i].bIsLock && texLockImage)
			GUI.DrawTexture (new Rect (	rectLockImage.x + offLockImageOffset.x,
									rectLockImage.y + offLockImageOffset.y * (i-1),
									rectLockImage.width,
									rectLockImage.height), texLockImage, ScaleMode.StretchToFill, true);
		
			// Boat details use the texture's own size, where level details use rectNameRece.
			if (listBoatData[i].texDeltail)
			GUI.DrawTexture (new Rect(listButtonList[i].GetX() + offsetDeltails.x,
									listButtonList[i].GetY () + offsetDeltails.y,
									listBoatData[i].texDeltail.width,
									listBoatData[i].texDeltail.height), listBoatData[i].texDeltail, ScaleMode.StretchToFill, true);
			
			if (bIgnoreClick)
			{	
				if (listButtonList[i].IsClick () == true)
				listButtonList[i].ResetClick ();
			}
		}
	}
	
	/// <summary>
	/// Clears the rows; the row lists stay allocated, so rows can be added again, and the data lists
	/// go, so the next rows may be of either kind.
	/// </summary>
	public virtual void Release ()
	{
		listLevelData = null;
		
		listBoatData = null;
		
		if (listButtonList != null)
		listButtonList.Clear ();
		
		if (listTimeList != null)
		listTimeList.Clear ();
		
		if (listPointList != null)
		listPointList.Clear ();
		
		uiNumber = null;
		
		mPoint = null;
	}
	
	public override void Main()
	{
		
	}
}
