/*
 * Inspector component holding the three clip-set objects that SoundManager reads by reflection;
 * the virtual getters return them unchanged.
 */
using UnityEngine;

public class SoundSetup : MonoBehaviour {
	
	public SndBgMusic _soundBgMusic;
	public SndGameSound _soundGameSound;
	public SndUiSound _soundUiSound;
	
	public virtual  SndBgMusic GetBgMusicSetup()
	{
		return _soundBgMusic;
	}
	
	public virtual  SndGameSound GetGameSoundSetup()
	{
		return _soundGameSound;
	}
	
	public virtual  SndUiSound GetUiSoundSetup()
	{
		return _soundUiSound;
	}
}
