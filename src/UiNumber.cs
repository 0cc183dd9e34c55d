/*
 * Draws an unsigned value as a row of per-digit textures, most significant digit first. Digits are
 * taken from the value by repeated division by ten. Optional padding puts zero-digit images in
 * front up to a minimum digit count. Each digit occupies a cell of _textureRect size followed by
 * _numberSpace pixels, and the cell shows only the part of the texture offset by _textureRect's
 * position.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UiNumberPadSetting
{
	public bool			_needPad;
	public int			_maxDigitCount;
}

[System.Serializable]
public class UiNumber : UiControl
{
	/// <summary>
	/// Width and height set each digit cell; x and y pick the offset of the visible area inside
	/// each texture.
	/// </summary>
	public UiRect		_textureRect;
	/// <summary>
	/// Indexed by digit value, so slot 0 holds the image for 0 and slot 9 the image for 9.
	/// </summary>
	public Texture2D[]	_numberTexture;
	public int			_numberSpace;
	public UiNumberPadSetting _padSetting;
	
	public uint			_curValue;
	public UiNumber()
	{
		_numberTexture 			= new Texture2D[10];
		_padSetting				= new UiNumberPadSetting();
	}

    public virtual void			SetCurValue(uint val)
	{
		_curValue				= val;	
	}
	
	public virtual uint			GetCurValue()
	{
		return _curValue;
	}
	
	/// <summary>
	/// Copies the rect and the texture settings but not the current value; the array and settings
	/// objects are assigned by reference, so both controls share them afterwards.
	/// </summary>
	public virtual void			CopyFrom(UiNumber other)
	{
		SetRect(other.GetRect());
		_textureRect			= other._textureRect;
		_numberTexture			= other._numberTexture;
		_numberSpace			= other._numberSpace;
		_padSetting				= other._padSetting;
	}
	
	public virtual void			CopyTexture(UiNumber other)
	{
		_textureRect			= other._textureRect;
		_numberTexture			= other._numberTexture;
		_numberSpace			= other._numberSpace;
		_padSetting				= other._padSetting;
	}
	
	protected override void Draw(UiRenderState renderState)
    {
		if (Event.current.type != EventType.Repaint)
			return;

        // Values whose int cast is negative, those above int.MaxValue, draw nothing.
        if ((int)_curValue < 0)
            return;

        ArrayList	numList = new ArrayList();
        int			tempValue;
        int			digit;

        tempValue = (int)_curValue;

        // Zero would otherwise produce no digits from the loop below, so it is added as a single
        // 0.
        if (tempValue == 0)
            numList.Add(tempValue);

        // Digits are collected least significant first; 305 gives [5,0,3], which the draw loop
        // reads in reverse.
        while (tempValue > 0)
        {
            digit = tempValue % 10;
            tempValue = tempValue / 10;
            numList.Add(digit);
        }

        int posx = 0;

        GUI.BeginGroup(GetRect());

        // Example: 305 with padding to 5 digits draws two zero images and then 3, 0, 5, each step
        // advancing the width plus the spacing.
        if (_padSetting._needPad &&
		    numList.Count < _padSetting._maxDigitCount)
        {
			int padCount = _padSetting._maxDigitCount - numList.Count;
            for (int pad = 0;pad < padCount; pad ++)
			{
				DrawNumberAt(posx, 0);
				posx			+= _textureRect.width;
				posx			+= _numberSpace;
			}
        }
		
        if (numList.Count > 0)
        {
            for (int i = numList.Count - 1; i >= 0; i--)
            {
                DrawNumberAt(posx, (int)numList[i]);
                posx += _textureRect.width;
                posx += _numberSpace;
            }
        }
        GUI.EndGroup();
	}
		
	private void DrawNumberAt(int posx, int num)
	{
        // An out-of-range digit or a missing texture draws nothing, but the caller still advances,
        // leaving a gap.
        if (num > 9 || num < 0)
            return;

        if (_numberTexture[num] == null)
            return;

        Texture2D NumTex = _numberTexture[num];
        GUI.BeginGroup(new Rect(posx, 0, _textureRect.width, _textureRect.height));
        // _textureRect.x and y shift the whole texture so only that sub-area shows through the
        // group's clip.
        GUI.DrawTexture(new Rect(0 - _textureRect.x, 0 - _textureRect.y, NumTex.width, NumTex.height), NumTex, ScaleMode.StretchToFill, GuiCtrl.HasAlpha(NumTex));
        GUI.EndGroup();		
	}
	
    public override void Main()
    {
	
    }
}
