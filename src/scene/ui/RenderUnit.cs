/*
 * Pauses or resumes a unit by setting its animator speed to 0 or 1; the glow shows only when both
 * flags are true.
 */
using System;
using drataVio.core;
using UnityEngine;
using static drataVio.core.Extensions;

namespace scene.ui {
    public class RenderUnit : MonoBehaviour {
        public Animator animator;
        public ParticleSystem glow;

        public void Enable(Boolean enable, Boolean enableGlow = true) {
            animator.speed = enable ? 1 : 0;
            glow.SetActive(enable && enableGlow);
        }
    }
}
