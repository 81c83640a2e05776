/*
 * Contract for starting and stopping animation effects, each looked up by name.
 */
using UnityEngine;
using System;

namespace animationExtensions
{
    public interface IAnimationEffectsPlayer
    {
        void PlayEffect(String name);
        void StopEffect(String name);
    }
}
