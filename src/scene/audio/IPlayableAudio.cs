/*
 * Audio that starts with a single Play call.
 */
using RSG;
using scene.transitions;

namespace scene.audio {
    public interface IPlayableAudio {
		void Play();
    }
}
