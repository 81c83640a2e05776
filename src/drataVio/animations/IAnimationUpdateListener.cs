/*
 * Callback run on Animator state updates, given the state info and layer index.
 */
using System;
using UnityEngine;

namespace drataVio.animations
{
	public interface IAnimationUpdateListener
	{
		void OnAnimationUpdate(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex);
	}
}
