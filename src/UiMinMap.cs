/*
 * Draws a minimap as a background texture with one head icon per player node on top. Each icon is
 * placed by projecting the node's world x and z onto the control's rect, using the current level's
 * map centre and left-top corner from G.LevelMgr. The first InitNode call creates a fixed array of
 * G.PlayerMgr.PLAYER_COUNT slots. UpdatePos and SetBomb change only slots that InitNode filled,
 * and ReleaseNode drops the whole array, so InitNode must run again before icons reappear. On each
 * repaint, a node marked as bombed is passed to the notify's Waring.
 */
using UnityEngine;

[System.Serializable]
public class UiMinMap : UiControl {
	
	public Texture2D _texture;
	
	public TexDrawType _drawType;
	
	public ForceAlphaBlend _alphablendSetting;
	
	private bool _alphablendState = true;
	
	public Texture2D _waringBomb;
	
	private IUiMinMapNotify mNotify;
	
	public float _MapScale = 1.0f;

	public Vector2 _MapCenter = new Vector2 (50, 50);

	private MapNode[] mNodeList;

	public UiMinMap () : base()
	{
		_drawType = TexDrawType.Normal;
		_alphablendSetting = new ForceAlphaBlend();
	}
	
	public override void Init()
	{
		_MapCenter = new Vector2(this.GetRect().width/2+this.GetRect().x, this.GetRect().height/2+this.GetRect().y);
	}
	
	public virtual void SetTexture(Texture2D texture)
	{
		_texture = texture;
	}
	
	public virtual Texture2D GetTexture()
	{
		return _texture;	
	}
	
	public virtual void InitNode(Texture2D head, Vector3 pos, int index)
	{
		// The array is created before the index check, so even a rejected call leaves an empty
		// array behind; calling again with the same index replaces the earlier node.
		if (mNodeList == null) mNodeList = new MapNode[G.PlayerMgr.PLAYER_COUNT];
		
		if (index < 0 || index > (G.PlayerMgr.PLAYER_COUNT - 1)) return;
		
		// A zero position counts as no position and leaves the slot as it was.
		if (pos == Vector3.zero) return;
		
		mNodeList[index] = new MapNode();
		mNodeList[index].texture = head;
		mNodeList[index].position = pos;
		mNodeList[index].bBomb = false;
	}
	
	public virtual void ReleaseNode()
	{
		
		if (mNodeList != null && mNodeList.Length > 0)
		{
			for (int i = 0; i < mNodeList.Length; ++ i)
			{
				if (mNodeList[i] != null)
				{
					mNodeList[i].Release();
					mNodeList[i] = null;
				}
			}
			
			mNodeList = null;
		}
	}
	public virtual void SetNotify(IUiMinMapNotify notify)
	{
		mNotify = notify;
	}
	
	public override void Tick(float delta)
	{

	}
	
	/// <summary>
	/// A slot that InitNode left empty, or a released array, takes no position.
	/// </summary>
	public virtual void UpdatePos(Vector3 pos, int index)
	{
		if (index < 0 || index > (G.PlayerMgr.PLAYER_COUNT - 1)) return;
		
		if (pos == Vector3.zero || mNodeList == null || mNodeList[index] == null) return;
		
		mNodeList[index].position = pos;
	}
	
	public virtual void SetBomb(int index)
	{
		if (index < 0 || index > (G.PlayerMgr.PLAYER_COUNT - 1)) return;
		
		if (mNodeList == null || mNodeList[index] == null) return;
		
		if (!mNodeList[index].bBomb)
		mNodeList[index].bBomb = true;
	}
	
	protected override void Draw(UiRenderState renderState)
	{
		if (Event.current.type != EventType.Repaint) return;
		
		if (!_texture) return;
		
		Rect targetRect = this.GetRect();
		
		if (this._drawType == TexDrawType.Normal)
		{
			// In Normal mode the texture keeps its own pixel size inside a group clipped to the
			// control's rect; in any other mode it is stretched over the whole rect.
			GUI.BeginGroup(targetRect);
			GUI.DrawTexture(new Rect(0,0,_texture.width, _texture.height), _texture,
			ScaleMode.StretchToFill, _alphablendState );
			GUI.EndGroup();
		}else 
		{
			GUI.DrawTexture(targetRect, _texture,
			ScaleMode.StretchToFill, _alphablendState);            
		}
		// No blips before any node is initialised or after ReleaseNode.
		if (mNodeList != null)
		foreach (MapNode node in mNodeList)
		{
			DrawBlip(node);
		}
	}
	
	private void DrawBlip(MapNode node)
	{
		if (node == null) return;
		
		if (G.LevelMgr == null) return;
		
		Rect rect = this.GetRect();

		float centerx = G.LevelMgr.GetCurrentMapCenter().x;
		Vector2 mapcenter = new Vector2(centerx, G.LevelMgr.GetCurrentMapCenter().z);
		Vector3 leftTop = G.LevelMgr.GetCurrentMapLeftTop();
		Vector2 mapLeftTop = new Vector2(leftTop.x, leftTop.z);
		
		Vector2 mappos = new Vector2(node.position.x, node.position.z);
		
		// The distance from the left-top edge is divided by the map's full extent (twice the
		// centre-to-corner distance), giving a fraction that is scaled to the rect. Example:
		// left-top x 0, centre x 100, node x 50 and rect width 400 give 50 / 200 * 400 = 100 px.
		// Both distances are taken as absolute values.
		float xx = Mathf.Abs(mappos.x - mapLeftTop.x) / (Mathf.Abs(mapcenter.x - mapLeftTop.x) * 2.0f) * rect.width;
		float yy = Mathf.Abs(mappos.y - mapLeftTop.y) / (Mathf.Abs(mapcenter.y - mapLeftTop.y) * 2.0f) * rect.height;
		
		// Convert.ToInt32 rounds the offset, and half the icon size is subtracted so the icon is
		// centred on the point.
		GUI.DrawTexture(new Rect(rect.x + System.Convert.ToInt32(xx) - node.texture.width / 2,
		rect.y + System.Convert.ToInt32(yy) - node.texture.height / 2,
		node.texture.width, node.texture.height), node.texture);
		
		// This fires on every repaint while the flag is set, not just once.
		if (node.bBomb && mNotify != null)
			mNotify.Waring(node);
	}
	
	public override void Main()
	{

	}

}
