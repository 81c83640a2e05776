/*
 * Callback run when an Animator state is entered, given its state info and layer index.
 */
using System;
using UnityEngine;

namespace drataVio.animations
{
	public interface IAnimationEnterListener
	{
		void OnAnimationEnter(Animator animator, AnimatorStateInfo stateInfo, Int32 layerIndex);
	}
}
