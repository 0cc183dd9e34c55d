/*
 * Renders a time as three zero-padded two-digit numbers for minutes, seconds and hundredths,
 * separated by two copies of a split texture. CalcPos creates or reuses the five child controls
 * and lays them out left to right from the shared digit and spacing settings. Init, CopyFrom and
 * CopyTexture each end by calling it, and one of them must run before SetTime or Draw, which use
 * the children directly.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UiTimeCount : UiControl
{
	public UiRect _numberTextureRect;
	public Texture2D[] _numberTexture = new Texture2D[10];
	public int _numberSpace;
	public Texture2D _splitTexture;
	public int _splitLeftSpace;
	public int _splitRightSpace;
	public int _splitOffsetY;
	private UiNumber _minuteNum;
	private UiNumber _secondNum;
	private UiNumber _hundredthsNum;
	private UiBox _minuteSplit;
	private UiBox _secondSplit;
	public virtual void SetTime(float time)
	{
		int minute;
		int second;
		int hundredths;
		// A time of exactly -1 is shown as 59:59:99. Otherwise 125.5 gives minute 2, second 5 and
		// hundredths 50. Minutes clamp at 59 but seconds still come from time % 60, so 3700 shows
		// 59:40:00.
		if (time != -1f)
		{
			minute = (int)Mathf.Clamp(time / 60f, 0f, 59f);
			second = (int)(time % 60);
			hundredths = (int)((time - Mathf.Floor(time)) * 100);
		}
		else
		{
			minute = 59;
			second = 59;
			hundredths = 99;
		}
		_minuteNum.SetCurValue((uint)minute);
		_secondNum.SetCurValue((uint)second);
		_hundredthsNum.SetCurValue((uint)hundredths);
	}

	/// <summary>
	/// Copies the rect and every layout setting. The digit texture array is assigned, so it is
	/// shared with the template, not duplicated.
	/// </summary>
	public virtual void CopyFrom(UiTimeCount other)
	{
		SetRect(other.GetRect());


		_numberTextureRect = other._numberTextureRect;
		_numberTexture = other._numberTexture;
		_numberSpace = other._numberSpace;
		_splitTexture = other._splitTexture;
		_splitLeftSpace = other._splitLeftSpace;
		_splitRightSpace = other._splitRightSpace;
		_splitOffsetY = other._splitOffsetY;

		CalcPos();
	}
	/// <summary>
	/// Same as CopyFrom, except that this control keeps its own rect.
	/// </summary>
	public virtual void CopyTexture(UiTimeCount other)
	{


		_numberTextureRect = other._numberTextureRect;
		_numberTexture = other._numberTexture;
		_numberSpace = other._numberSpace;
		_splitTexture = other._splitTexture;
		_splitLeftSpace = other._splitLeftSpace;
		_splitRightSpace = other._splitRightSpace;
		_splitOffsetY = other._splitOffsetY;

		CalcPos();
	}

	public override void Init()
	{
		CalcPos();
	}

	protected override void Draw(UiRenderState renderState)
	{
		GUI.BeginGroup(GetRect());

		_minuteNum.Render(renderState);
		_secondNum.Render(renderState);
		_hundredthsNum.Render(renderState);
		_minuteSplit.Render(renderState);
		_secondSplit.Render(renderState);

		GUI.EndGroup();
	}

	protected virtual void CalcPos()
	{
		// Each field is two digits wide. Example: a digit width of 20, a digit space of 2, a split
		// width of 10 and left and right split spaces of 3 put minutes at 0, the first split at
		// 45, seconds at 58, the second split at 103 and hundredths at 116.
		int numberWidth = (_numberTextureRect.width << 1) + _numberSpace;
		var height = _numberTextureRect.height;
		// Without a split texture the splits have zero size, and only the split spacing separates
		// the numbers.
		var splitWidth = _splitTexture ? _splitTexture.width : 0;
		var splitHeight = _splitTexture ? _splitTexture.height : 0;
		if (_minuteNum == null) _minuteNum = new UiNumber();
		_minuteNum._textureRect = _numberTextureRect;
		_minuteNum._numberTexture = _numberTexture;
		_minuteNum._numberSpace = _numberSpace;
		_minuteNum._padSetting._needPad = true;
		_minuteNum._padSetting._maxDigitCount = 2;
		_minuteNum.SetRect(0, 0, numberWidth, height);
		if (_secondNum == null) _secondNum = new UiNumber();
		_secondNum._textureRect = _numberTextureRect;
		_secondNum._numberTexture = _numberTexture;
		_secondNum._numberSpace = _numberSpace;
		_secondNum._padSetting._needPad = true;
		_secondNum._padSetting._maxDigitCount = 2;
		_secondNum.SetRect(numberWidth + splitWidth + _splitLeftSpace + _splitRightSpace, 0, numberWidth, height);
		if (_hundredthsNum == null) _hundredthsNum = new UiNumber();
		_hundredthsNum._textureRect = _numberTextureRect;
		_hundredthsNum._numberTexture = _numberTexture;
		_hundredthsNum._numberSpace = _numberSpace;
		_hundredthsNum._padSetting._needPad = true;
		_hundredthsNum._padSetting._maxDigitCount = 2;
		_hundredthsNum.SetRect((numberWidth << 1) + (splitWidth << 1) + (_splitLeftSpace << 1) + (_splitRightSpace << 1), 0, numberWidth, height);
		if (_minuteSplit == null) _minuteSplit = new UiBox();
		_minuteSplit._texture = _splitTexture;
		_minuteSplit.SetRect(numberWidth + _splitLeftSpace, _splitOffsetY, splitWidth, splitHeight);
		if (_secondSplit == null) _secondSplit = new UiBox();
		_secondSplit._texture = _splitTexture;
		_secondSplit.SetRect((numberWidth << 1) + splitWidth + (_splitLeftSpace << 1) + _splitRightSpace, _splitOffsetY, splitWidth, splitHeight);
	}

	public override void Main()
	{
	}

}
