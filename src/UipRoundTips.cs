/*
 * Shows round tip images one per show. OnShow displays the next texture at double size, centered
 * horizontally, and plays the lap sound when sound is on. Tick then hides the page after _Time
 * seconds and advances the index. Once every texture has been used, a show hides the page at once;
 * only Init resets the index.
 */
using UnityEngine;

[System.Serializable]
public class UipRoundTips : UiPage
{
	public Texture2D[] _Texture;
	
	public UiBox _Box;
	
	public float _Time;
	
	private float _TimePass;
	
	private int _NowTextureIndex;
	
	private bool _Show;
	
	protected override void CreateChild()
	{
		AddControl(_Box);
		Hide();
	}
	
	protected override void Init()
	{
		_Show = false;
		_TimePass = 0;
		_NowTextureIndex = 0;
	}
	
	protected override void OnShow()
	{
		_TimePass = 0;
		if(_NowTextureIndex > _Texture.Length - 1)
			Hide ();
		else
		{
			_Box.SetTexture (_Texture[_NowTextureIndex]);
			_Box.SetRect (new Rect (GetWidth () / 2 - _Box.GetTexture().width, _Box.GetY(),_Box.GetTexture().width * 2,_Box.GetTexture().height * 2));
			_Show = true;
			if (G.PlayerPreMgr.GetSoundStatus ())
				G.SoundMgr.PlayGuiSound(ESndUiSound.NewLap);
		}
	}
	
	protected override void Tick(float deltaTime)
	{
		if (_Show == true)
		{
			_TimePass += deltaTime;
			if (_TimePass >= _Time)
			{
				_NowTextureIndex++;
				_Show = false;
				Hide();
			}
		}
	}
	
	public override void Main()
	{
	}
}
