/*
 * Feedback for an unlocked challenge: plays the victory sound when enabled, and InitFromEvent
 * returns this component without reading any field of the event.
 */
using drataVio;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class UnlockChallengeFeedback : AbstractFeedback<UnlockChallengeEvent>
    {
        private void OnEnable()
        {
                Sound.VICTORY.Play();
        }

        public override AbstractFeedback InitFromEvent(UnlockChallengeEvent e)
        {
            return this;
        }
    }
}
