/*
 * Wraps one effect GameObject set by SetEffect and controls the Animation and ParticleEmitter
 * components in it and its children. Show starts animations and particle emission before
 * activating the whole hierarchy. It calls SetActiveRecursively only when the root's active flag
 * differs from the request.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Effect{
	// const
	private readonly string PARTICLEANIMATOR_STRING ;
	private readonly string PARTICLEEMITTER_STRING;
	private readonly string ANIMATION_STRING;
	
	private GameObject objEffect;
	
	public Effect(){
		PARTICLEANIMATOR_STRING = "ParticleAnimator";
		PARTICLEEMITTER_STRING = "ParticleEmitter";
		ANIMATION_STRING = "Animation";
	}
	
	public virtual void SetEffect(GameObject target){
		objEffect = target;
	}
	
	public virtual GameObject GetEffect(){
		return objEffect;
	}
	
	// 播放动画
	public virtual void PlayAnimation(bool bPlay){
		if(objEffect){
			Animation[] at = objEffect.GetComponentsInChildren<Animation>();
			if(at!=null){
				foreach (Animation a in at){
					if(a){
						// Passing false stops nothing; animations that are already playing keep
						// running.
						if( bPlay)
							if(!a.isPlaying)
								a.Play();
					}
				}
			}
		}
	}


	// 专门为金币写的没有办法创建好久的元素删除
	public virtual void PlayCoinAnimation(bool bPlay){
		if(objEffect){
			Animation[] at = objEffect.GetComponentsInChildren<Animation>();
			
			if(at!=null){
				foreach (Animation a in at){
					if(a){
						if( bPlay && a.isPlaying){
							a.Rewind();
						}else	if( bPlay && !a.isPlaying){
							a.Play();
						}else{
							// With bPlay false the loop ends at the first animation found, so
							// nothing is rewound or started.
							break;
						}
					}
				}
			}
		}
	}
	
	
	// 播放粒子动画
	public virtual void PlayParticle(bool bPlay){
		if(objEffect){
			ParticleEmitter[] pt = objEffect.GetComponentsInChildren<ParticleEmitter>();
			if(pt!=null){
				foreach (ParticleEmitter p in pt){
					// Setting emit to false stops new particles only; particles already emitted
					// finish on their own.
					if(p)
						p.emit = bPlay;
				}
			}
		}
	}
	

	// 显示或者隐藏
	public virtual void Show (bool show) {
		PlayAnimation(show);
		PlayParticle(show);
		if(objEffect.active != show)
			objEffect.SetActiveRecursively(show);
	}
	

	public virtual void ShowCoin(bool show){
		PlayCoinAnimation(show);
		if(objEffect.active != show)
			objEffect.SetActiveRecursively(show);
	}
	

	public virtual void Release () {
		if(objEffect){
			objEffect.transform.parent = null;
			GameObject.Destroy(objEffect);
		}
		
		objEffect = null;
	}
	
	// 是否存在播放过程中的动画
	public virtual bool IsPlaying () {
		// Checks only the Animation on the root object, not those in children.
		return objEffect.animation.isPlaying;
	}
	
	public virtual void Main () {
	}
}
