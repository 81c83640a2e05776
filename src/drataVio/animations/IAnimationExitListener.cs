/*
 * Callback run when an Animator state is exited, given its state info and layer index.
 */
using System;
using UnityEngine;

namespace drataVio.animations
{
	public interface IAnimationExitListener
	{
		void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex);
	}
}
