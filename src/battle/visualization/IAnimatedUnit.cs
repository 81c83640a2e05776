/*
 * Battle unit driven by its animations: it gets Animator state exit and update callbacks, and is
 * told to slow or restore timescale, hit targets and end shooting.
 */
using UnityEngine;
using drataVio.animations;

namespace battle.visualization
{
	public interface IAnimatedUnit: IAnimationExitListener, IAnimationUpdateListener
	{
	    void SlowdownTimescale();
	    void RestoreTimescale();
		void HitTarget();
        void HitTargetWithDamage();
        void EndShootAnimation();
	}
}
