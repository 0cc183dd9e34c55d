/*
 * Builds a scrollable list of rank rows, each drawing a background, a map image and a best-time
 * display. AddItem creates a row from the list's template fields and records its map ID in a
 * parallel data list, so index i in both lists refers to the same row. AutoCaclContainRect then
 * stacks the rows and sizes the scroll content, and Draw renders the rows inside a GUI scroll
 * view. SetMapBestTime finds a row by map ID and pushes the time into its display.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[System.Serializable]
public class UiLocalRankItem : UiControl
{
    public Texture2D mBackground;
    public UiRect mMapRect;
    public Texture2D mMapImage;
    public UiTimeCount mTime;
    public UiLocalRankItem()
    {

    }
    public virtual void SetMapImage(Texture2D tex)
    {
        mMapImage = tex;
    }
    public virtual void SetMapRect(UiRect rect)
    {
        mMapRect = rect;
    }

    /// <summary>
    /// Creates the time display only if none was assigned; AddItem calls this before copying
    /// template settings into mTime, which would otherwise be null.
    /// </summary>
    public override void Init()
    {
        if (mTime == null) mTime = new UiTimeCount();
    }
    protected override void Draw(UiRenderState renderState)
    {
        // Draws only on repaint events. The group makes the background, the map rectangle and the
        // time display relative to the row's own rect, with the background drawn at its natural
        // pixel size.
        if (Event.current.type != EventType.Repaint) return;
        GUI.BeginGroup(this.GetRect());
        if (mBackground)
        {
            GUI.DrawTexture(new Rect(0, 0, mBackground.width, mBackground.height), mBackground);
        }
        if (mMapImage)
        {
            GUI.DrawTexture(mMapRect.ToRect(), mMapImage, ScaleMode.ScaleToFit, true);
        }
        this.mTime.Render(renderState);
        GUI.EndGroup();
    }
}

[System.Serializable]
public class UiLocalRankList : UiControl
{
    [System.Serializable]
    public class RankUiData
    {
        public int mMapID;
        public float mTime;
        public RankUiData()
        {
            mMapID = 0;
            mTime = 0;
        }
    }
    public UiRect mContainRect;
    public UiOffset mContainOffset;
    public int mContainSpace;
    public Texture2D mItemBackground;
    public UiTimeCount mItemTime;
    public UiRect mMapImageRect;
    private Vector2 mScrollPosition;
    private List<RankUiData> mRankUiDataList;
    private List<UiLocalRankItem> mRankItem;
    public UiLocalRankList()
    {
        mScrollPosition = Vector2.zero;
        mRankUiDataList = new List<RankUiData>();
        mRankItem = new List<UiLocalRankItem>();
    }
    public virtual void SetMapBestTime(int mapID, float bestTime)
    {
        // Only the first row with a matching map ID is updated, and an unknown ID changes nothing.
        // The lookup relies on AddItem filling both lists together.
        for (int i = 0; i < mRankUiDataList.Count; i++)
        {
            if (mRankUiDataList[i].mMapID == mapID)
            {
                mRankUiDataList[i].mTime = bestTime;
                mRankItem[i].mTime.SetTime(bestTime);
                break;
            }
        }
    }
    public virtual UiLocalRankItem AddItem(int mapID)
    {
        // Requires mItemBackground and mItemTime to be set, because the row takes its size from
        // the background texture and its time layout from the template. The row's Y position is
        // not set here; AutoCaclContainRect sets it afterwards.
        UiLocalRankItem item = new UiLocalRankItem();
        item.Init();
        item.mTime.CopyFrom(mItemTime);
        item.mBackground = mItemBackground;
        item.SetWidth(mItemBackground.width);
        item.SetHeight(mItemBackground.height);
        item.SetMapRect(mMapImageRect);
        RankUiData data = new RankUiData();
        data.mMapID = mapID;
        mRankUiDataList.Add(data);
        mRankItem.Add(item);
        return item;
    }
    public virtual void AutoCaclContainRect()
    {
        // Example: offsets of 6 across and 5 down, spacing 4, and two rows 30 high and 100 and 120
        // wide give row Y values of 5 and 39, a content height of 30+34+10=74 and a width of
        // 120+12=132.
        mContainRect.width = 0;
        mContainRect.height = 0;

        int offsetY = mContainOffset.y;
        int maxWidth = 0;
        for (int i = 0; i < mRankItem.Count; i++)
        {
            mRankItem[i].SetY(offsetY);
            offsetY += mRankItem[i].GetHeight() + mContainSpace;
            // Row spacing sits between rows, so it is added for each row after the first.
            mContainRect.height += mRankItem[i].GetHeight() + (i > 0 ? mContainSpace : 0);
            if (mRankItem[i].GetWidth() > maxWidth)
            {

                maxWidth = mRankItem[i].GetWidth();
            }
        }
        mContainRect.height += mContainOffset.y << 1;
        mContainRect.width = maxWidth + (mContainOffset.x << 1);

    }
    protected override void Draw(UiRenderState renderState)
    {
        // Rows render in content coordinates, so AutoCaclContainRect must run after the last
        // AddItem for row positions and the scroll extent to match.
        mScrollPosition = GUI.BeginScrollView(GetRect(), mScrollPosition, mContainRect.ToRect());
        for (int i = 0; i < mRankItem.Count; i++)
        {
            mRankItem[i].Render(renderState);
        }
        GUI.EndScrollView();
    }
}
