/*
 * Drives a unit's attack animation by picking a weighted random attack variation for the animator.
 * As a listener of the animation state machines, it also plays continuous effects while the state
 * named attack runs and stops them when that state ends.
 */
using System;
using System.Linq;
using animationExtensions;
using drataVio.animations;
using UnityEngine;

namespace battle {
    public class UnitAnimationExtender : MonoBehaviour, IAnimationEnterListener, IAnimationExitListener {

        public static readonly int ANIMATOR_ATTACK_VARIATION = Animator.StringToHash("attackVariation");

        public Animator anim;

        public AnimationEffectExtension effectsPlayer;

        public GameObject shadowBlob;

        /// <summary>
        /// Relative weights, one per variation index.
        /// </summary>
        public int[] attackVariations;

        private System.Random _random = new System.Random();

        /// <summary>
        /// Replaces the generator so that the same seed reproduces the same sequence of variations.
        /// </summary>
        public void Seed(int seed) {
            _random = new System.Random(seed);
        }

        /// <summary>
        /// Adds weights to a running total until it passes a draw below the sum. With weights 3 and
        /// 1, draws 0 to 2 stop at index 0 and draw 3 stops at index 1, giving a 3:1 split. With
        /// one weight or none, the animator parameter is left unchanged.
        /// </summary>
        public void NextAttackVariation() {
            if (attackVariations.Length <= 1) {
                return;
            }
            var sum = attackVariations.Sum();
            var nextAttack = _random.Next(0, sum);
            int i = 0, j = 0;
            while (i < attackVariations.Length && j <= nextAttack) {
                j+= attackVariations[i];
                i++;
            }

            if (anim)
            {
                anim.SetInteger(ANIMATOR_ATTACK_VARIATION, i-1);
            }
        }

        public void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            if (stateInfo.IsName("attack") == false) {
                return;
            }
            foreach (var effect in effectsPlayer.effects.Where(e => e.isContinuous)) {
                effect.Stop();
            }
        }

        public void OnAnimationEnter(Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex) {
            if (stateInfo.IsName("attack") == false) {
                return;
            }

            foreach (var effect in effectsPlayer.effects.Where(e => e.isContinuous)) {
                effect.Play();
            }
        }
    }
}
