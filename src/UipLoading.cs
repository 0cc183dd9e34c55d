/*
 * Loading page that stops background music, picks an info texture and waits 3 to 6 seconds before
 * unloading unused assets and loading the scene whose index G.GetLevel returns. Shadow mode and
 * repeat plays show a random texture from Textures/Loading/. The first play of a level shows that
 * level's own texture once, then calls SetFirstPlay.
 */
using System;
using UnityEngine;

[Serializable]
public class UipLoading : UiPage {
	private readonly string LOAD_PATH = "Textures/Loading/";
	public readonly int TEX_COUNT = 6;
	public UiBox mBGImage = null; 
	public UiBox mInfo = null;
	 
	public float timePass = 0;
	private float loadingTime = 0;


	protected override void CreateChild ()
	{
		AddControl(mBGImage);
		AddControl(mInfo);
		Hide();
	}
	
	protected override void Init ()
	{
	
	}
	
	
	protected override void OnShow ()
	{	
		G.BgMPlayerMgr.Stop();
		timePass = 0;
		// Time.time modulo 3 lies in [0, 3), so the delay is 3 to just under 6 seconds; at
		// Time.time 7.5 it is 4.5.
		loadingTime = 3 + Time.time%3;
		Texture2D tempTex = null;
		
		
		// The int overload of Random.Range excludes the maximum, so index is 0 to 5 for TEX_COUNT
		// 6.
		int index = UnityEngine.Random.Range(0, TEX_COUNT);
		
		
		
		if (G.GetIsShadow())
		{ 
			tempTex = ObjectLoader.LoadTexture2D(LOAD_PATH + index);
			
			if (tempTex)
			{	
				mInfo.SetTexture(tempTex);
			}
			else
			{
				Debug.LogError("Can't Found Texture :"+LOAD_PATH+index);
			}
		}
		else
		{
			// Level 0 outside shadow mode sets no info texture; texture names use the level minus
			// one, so level 1 maps to 0.
			if( G.GetLevel() != 0)
			{
				if ( G.PlayerPreMgr.GetFirstplay( G.GetLevel() -1 ) == true)
				{
					tempTex = ObjectLoader.LoadTexture2D(LOAD_PATH + (G.GetLevel()-1));
				
					if (tempTex)
					{	
						mInfo.SetTexture(tempTex);
					}
					else
					{
						Debug.LogError("Can't Found Texture :"+LOAD_PATH+(G.GetLevel()-1));
					}
					
					G.PlayerPreMgr.SetFirstPlay( G.GetLevel() -1 );
				}
				// Loading 图片
				else
				{
					tempTex = ObjectLoader.LoadTexture2D(LOAD_PATH + index);
					
					if (tempTex)
					{	
						mInfo.SetTexture(tempTex);
					}
					else
					{
						Debug.LogError("Can't Found Texture :"+LOAD_PATH+index);
					}
				}
			}
			
		}
	}

	
	protected override void  Tick (float deltaTime)
	{
		timePass += deltaTime;
		if (timePass < loadingTime)
		{
			return;
		}
		else
		{
			Resources.UnloadUnusedAssets();
			Application.LoadLevel(G.GetLevel());
			GC.Collect();
		}
		
	}
	
	
	public override void OnButtonClick (UiButton button, int type)
	{
	}

	public override void Main ()
	{
	}
}
