/*
 * Owns a single Race and forwards setup and per-step updates to it. RaceInit sets the lap count
 * and resets the race clock.
 */
using System;

[Serializable]
public class RaceManager
{
	private Race race;
	
	public RaceManager(  ) : base(  )
	{
		race = new Race();
	}

	public virtual  void  RaceInit( int  lap  )
	{
		race.SetTotalLap( lap );
		race.ResetTime();
	}

	public virtual  void  Update( float  deltaTime  )
	{
		race.Update( deltaTime );
	}

	public virtual  Race  GetRace(   )
	{
		return race;
	}
	
	public virtual   void Main(  ){}

}
