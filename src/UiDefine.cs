/*
 * Defines small serializable value types for the UI. UiRect is an integer rectangle with an
 * inclusive hit test and an offset helper. UiOffset is a plain pair of integers. UiScale holds
 * per-axis scale factors where zero means that axis is not scaled. UiDefine is an empty
 * MonoBehaviour.
 */
using UnityEngine;

[System.Serializable]
public class UiRect
{
	public int			x;
	public int			y;
	public int			width;
	public int			height;
	
	public UiRect()
	{
	}
	
	public UiRect(int posX, int posY, int w, int h)
	{
		x				= posX;
		y				= posY;
		width			= w;
		height			= h;
	}
	
	public UiRect(Rect rect)
	{
		x				= (int)rect.x;
		y				= (int)rect.y;
		width			= (int)rect.width;
		height			= (int)rect.height;
	}
	
	public virtual Rect		ToRect()
	{
		return new Rect(x, y, width, height);
	}
	
	/// <summary>
	/// Edges are inclusive: for rect (0,0,10,10), the point (10,5) is inside and (10.5,5) is not.
	/// </summary>
	public virtual bool		IsPointInRect(Vector2 point)
	{
		if (point.x < x ||
		    point.x > x + width ||
		    point.y < y ||
		    point.y > y + height)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Moves the rect in place; the size is unchanged.
	/// </summary>
	public virtual void		Offset(int posX, int posY)
	{
		x				+= posX;
		y				+= posY;
	}
}

[System.Serializable]
public class UiOffset
{
	public int			x;
	public int			y;
}

[System.Serializable]
public class UiScale
{
	public float		mWidth;
	public float		mHeigth;
	
	public UiScale(float w, float h)
	{
		mWidth			= w;
		mHeigth			= h;
	}
	
	/// <summary>
	/// Valid when either axis is nonzero; UiDialog uses this to decide whether to call BeginScale
	/// and EndScale.
	/// </summary>
	public virtual bool		IsVaild()
	{
		return mWidth != 0 || mHeigth != 0;
	}
	
	public virtual bool		IsScaleWidthVaild()
	{
		return mWidth != 0;
	}
	
	public virtual bool		IsScaleHeigthVaild()
	{
		return mHeigth != 0;
	}
	
	public virtual float	GetWidth()
	{
		return mWidth;
	}
	
	public virtual float	GetHeight()
	{
		return mHeigth;
	}
	
	public virtual void		SetWidth(float w)
	{
		mWidth			= w;
	}
	
	public virtual void		SetHeight(float h)
	{
		mHeigth			= h;
	}
}

[System.Serializable]

public class UiDefine : MonoBehaviour
{
    public UiDefine()
    {
    }


    public virtual void Main()
    {

    }
}
