/*
 * Contract for playing vocal and sound-effect audio, each driven by a Unity AnimationEvent.
 */
using UnityEngine;

namespace animationExtensions
{
    public interface IAnimationSoundPlayer
    {
        void PlayVocalSound(AnimationEvent e);
        void PlaySfxSound(AnimationEvent e);
    }
}
