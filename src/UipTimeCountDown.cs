/*
 * Shows a timed sequence of images, one per second: the countdown before the race starts, or the
 * closing count once the race has begun. A sound plays alongside and is paused and resumed with
 * Time.timeScale. After the last image it either starts the race or ends it and opens the result
 * page for the mode. If every tracked racer finishes early, the result page opens at once. A host
 * who finished first gets a short delay before the results.
 */
using UnityEngine;

[System.Serializable]
public class UipTimeCountDown : UiPage {
	public Texture2D[] _Texture;
	public UiBox _Box;
	private float _TimePass;
	private int _NowTextureIndex;
	private bool _Show;
	private Sound _Begin;
	private Sound _End;
	
	private GameObject Star;
	
	public Texture2D[] _FinishTex;
	public UiBox _FinishBox;	
	
	private bool show;
	
	/// <summary>
	/// Seconds counted after the host finishes; results open once it exceeds 2.
	/// </summary>
	private int winDJ;
	
	protected override void CreateChild()
	{
		AddControl(_Box);
		AddControl(_FinishBox);
		Hide();
	}
	
	protected override void Init()
	{
		_Show = false;
		_NowTextureIndex = 0;
		_TimePass = 0;
		
		winDJ = 0;
	}
	
	protected override void OnShow()
	{
		_TimePass  = 0;
		_NowTextureIndex = 0;
		// The first image shows at once, and the index moves to 1 for the next tick.
		_Box.SetTexture(_Texture[_NowTextureIndex ++]);
		// Centres the box horizontally at the texture's size.
		_Box.SetRect(new Rect((GetWidth() / 2) - _Box.GetTexture().width / 2 ,
		_Box.GetY() , _Box.GetTexture().width, _Box.GetTexture().height));
		_Show = true;
		// The star effect is spawned only for the pre-race countdown and is destroyed when the
		// race begins.
		if (!G.RhMgr.IsBeginRace())
			Star = ObjectLoader.LoadGameObject("Effects/Ship/Star",G.PlayerMgr.GetHostPlayer().GetPosition());
		if (GameParam.SOUND_ON) 
		{
			if (!G.RhMgr.IsBeginRace())
			{
				// The sound is started and stopped right away; PlaySound resumes it on the next
				// unpaused tick.
				_Begin = G.SoundMgr.PlaySound(ESndGameSound.Begin);
				_Begin.Stop ();
			}else
			{
				// A begin sound of an earlier show is done; the end sound is the one to follow.
				_Begin = null;
				_End = G.SoundMgr.PlaySound(ESndGameSound.End);
				_End.Stop ();
			}
		}	
		if (!G.PlayerMgr.GetPlayer(PlayerData.PLAYER_INDEX).GetRaceInfo().IsFinish())
			_Box.Show();
		else
		{
			_FinishBox._posY = 200;
			_Box.Hide();
		}
		_FinishBox.Hide();
	}
	
	protected override void Tick(float deltaTime)
	{
		if (_Show) {
			if (mAlpha >= 1)
				show = false;
			else if (mAlpha <= 0) 
				mAlpha = 1;
			
			UiPageAnimation.Flash(this, deltaTime, show);
			
			PlaySound();
			_TimePass += deltaTime;
			// Advances once per accumulated second of scaled time.
			if ( _TimePass  >= 1 )
			{
				if (G.PlayerMgr.GetPlayer(PlayerData.PLAYER_INDEX).GetRaceInfo().IsFinish())
				{
					// A rank of 0 increments winDJ once per second, so results open after three
					// seconds; any other rank sets 3 and opens them on this tick.
					if(G.PlayerMgr.GetPlayer(PlayerData.PLAYER_INDEX).GetRaceInfo().mFinishRank == 0)
						winDJ = winDJ + 1;
					else
						winDJ = 3;
					_TimePass = 0;
					
					if(winDJ > 2)
					{
						G.RhMgr.EndRace();
						if (!G.GetIsShadow()) G.UiMgr.GetUiPage("UipPointResult").Show ();
						else G.UiMgr.GetUiPage("UipShadowResult").Show ();
						_Show = false;
						Hide ();
						winDJ = 0;
					}
				}
				else if((_NowTextureIndex < _Texture.Length))
				{
					_Box.SetTexture(_Texture[_NowTextureIndex ++]);
					if (_Box.GetTexture())
						_Box.SetRect(new Rect((GetWidth() / 2) - _Box.GetTexture().width / 2 , 
					_Box.GetY(), _Box.GetTexture().width, _Box.GetTexture().height));
					_TimePass = 0;
					// After the last image, the pre-race countdown starts the race; otherwise the
					// race ends and results open.
					if (_NowTextureIndex == _Texture.Length)
					{
						if (!G.RhMgr.IsBeginRace())
						{
							G.RhMgr.BeginRace();
							Destroy(Star);
							Star = null;
						}else	
						{
							G.RhMgr.EndRace();
							if (!G.GetIsShadow()) G.UiMgr.GetUiPage("UipPointResult").Show ();
							else G.UiMgr.GetUiPage("UipShadowResult").Show ();
						}
					}
					
					bool judgeResult = true;
					int upBound;
					// In shadow mode only player 0 is checked.
					if (G.GetIsShadow()) 
						upBound = 1;
					else
						upBound = PlayerData.PLAYER_COUNT;
					for (int i = 0 ; i < upBound ; i ++)
					{
						judgeResult = G.PlayerMgr.GetPlayer(i).GetRaceInfo().IsFinish();
						if (!judgeResult)
						{
							break;
						}
					}
					if (judgeResult)
					{
						Hide ();
						G.RhMgr.EndRace();
						if (!G.GetIsShadow()) G.UiMgr.GetUiPage("UipPointResult").Show ();
						else G.UiMgr.GetUiPage("UipShadowResult").Show ();
					}
				}else
				{
					// With no images left, the page stops and hides.
					_TimePass = 0;
					_Show = false;
					Hide ();
				}
			}
		}else
			Hide ();
	}
	
	private void PlaySound()
	{
		if (GameParam.SOUND_ON) 
		{
			if (_Begin != null)
			{
				// The sound is paused while time is frozen and resumed when time runs and it is
				// not playing.
				if (Time.timeScale != 0 && !_Begin.GetSoundState())
					_Begin.ContinuePlay();
				else if (Time.timeScale == 0)
					_Begin.Pause();
			}else if (_End != null)
			{
				if (Time.timeScale != 0 && !_End.GetSoundState())
					_End.ContinuePlay();
				else if( Time.timeScale == 0)
					_End.Pause();
			}
		}
	}
	
	protected override void OnHide()
	{
		if (_Begin != null)
			_Begin.Stop();
		else if (_End != null)
			_End.Stop();
	}
	
	public override void OnButtonClick( UiButton button, int type)
	{
	}
	
	public override void OnFinish(int numer)
	{
		_FinishBox.Show ();
		// Clamp01 then truncation maps 0 or below to image 0 and 1 or more to image 1.
		_FinishBox.SetTexture(_FinishTex[(int)Mathf.Clamp01(numer)]);
	}
}
