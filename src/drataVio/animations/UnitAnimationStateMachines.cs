/*
 * Forward an Animator state's enter, exit and update callbacks to a listener component on the
 * animator's GameObject, such as UnitAnimationExtender. Each behaviour requires that component to
 * be present; otherwise GetComponent returns null and the call throws.
 */
using UnityEngine;

namespace drataVio.animations {
    public class AnimationEnterStateMachine : StateMachineBehaviour {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            animator.GetComponent<IAnimationEnterListener>().OnAnimationEnter(animator, stateInfo, layerIndex);
        }
    }



    public class AnimationExitStateMachine : StateMachineBehaviour {
        public override void OnStateExit(Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex) {
            animator.GetComponent<IAnimationExitListener>().OnAnimationExit(animator, stateInfo, layerIndex);
        }
    }



    public class AnimationUpdateStateMachine : StateMachineBehaviour {
        public override void OnStateUpdate(Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex) {
            animator.GetComponent<IAnimationUpdateListener>().OnAnimationUpdate(animator, stateInfo, layerIndex);
        }
    }
}
