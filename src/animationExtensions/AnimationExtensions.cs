/*
 * Turns named animation cues into camera shakes, particle effects and sounds. Each extension
 * component holds a serialized array of entries and, given a name, runs every entry whose name
 * matches, so an unknown name does nothing and duplicate names all fire. Sounds take their name
 * and volume from an AnimationEvent and go to either a vocal or an sfx AudioSource. The sound
 * component drops every request while the sound setting is off.
 */
using System;
using System.Linq;
using drataVio;
using drataVio.models.types;
using UnityEngine;

namespace animationExtensions {
    /// <summary>
    /// Parameters are passed unchanged to CameraShaker.Shake in the order magnitude, duration,
    /// speed.
    /// </summary>
    [Serializable]
    public class AnimationCamShake {
        public string name;
        public float magnitude;
        public float duration;
        public float speed;

        public void Shake(CameraShaker shaker) {
            shaker.Shake(magnitude, duration, speed);
        }
    }



    /// <summary>
    /// AnimationThresholdEvent-based camera shaker extension, references the shakeEffects by string name
    /// </summary>
    public class AnimationCamShakeExtension : MonoBehaviour, IAnimationCameraShaker {

        [Header("CamShakes")]
        public AnimationCamShake[] shakeEffects;

        private CameraShaker _camShaker;

        /// <summary>
        /// The shaker is looked up once on the main camera, so Start must have run before ShakeCam;
        /// until then the entries would get a null shaker.
        /// </summary>
        private void Start() {
            _camShaker = Camera.main.GetComponent<CameraShaker>();
            if (_camShaker == null) {
                throw new Exception("illegal state: no CameraShaker found");
            }
        }

        public void ShakeCam(string name) {

            var effect = shakeEffects.Where(e => e.name == name);

            foreach (var cam in effect) {
                cam.Shake(_camShaker);
            }

        }

    }



    [Serializable]
    public class AnimationEffect {
        public string name;
        public bool isContinuous;
        public ParticleSystem[] effects;

        /// <summary>
        /// Systems that are already playing are left alone, so repeated calls never restart an
        /// effect midway.
        /// </summary>
        public void Play() {
            foreach (var effect in effects) {
                if (effect.isPlaying == false) {
                    effect.Play();
                }
            }
        }

        /// <summary>
        /// Clear removes particles already emitted, so the effect vanishes at once instead of
        /// fading out.
        /// </summary>
        public void Stop() {
            foreach (var effect in effects) {
                if (effect.isPlaying) {
                    effect.Stop();
                    effect.Clear();
                }
            }
        }
    }



    /// <summary>
    /// AnimationThresholdEvent-based effect player extension, references the effects by string name
    /// </summary>
    public class AnimationEffectExtension : MonoBehaviour, IAnimationEffectsPlayer {

        public AnimationEffect[] effects;

        public void PlayEffect(string name) {
            var effect = effects.Where(e => e.name == name);

            foreach (var particles in effect) {
                particles.Play();
            }
        }

        public void StopEffect(string name) {
            var effect = effects.Where(e => e.name == name);

            foreach (var particles in effect) {
                particles.Stop();
            }
        }
    }



    /// <summary>
    /// Volumes are stored as integers from 0 to 1000 and divided by 1000, so 250 means a volume
    /// scale of 0.25.
    /// </summary>
    [Serializable]
    public class AnimationSound {
        /// <summary>
        /// Shared by every AnimationSound, so random clip, volume and skip choices all draw from
        /// one sequence.
        /// </summary>
        public static System.Random random = new System.Random();

        public string name;
        public AudioClip[] clips;

        [Range(0, 1000)]
        public int minVolume;

        [Range(0, 1000)]
        public int maxVolume;

        public bool useSkip;

        public int minSkip;

        public int maxSkip;

        /// <summary>
        /// _counter counts requests since the last played sound, and _maxCounter is how many of
        /// them get skipped. Both start at 0, so the first request always plays.
        /// </summary>
        private int _counter;
        private int _maxCounter;

        public float delay;

        /// <summary>
        /// An empty clips array makes this getter throw, and with it every playback that does not
        /// pick a random clip.
        /// </summary>
        public AudioClip mainClip {
            get { return clips[0]; }
            private set { }
        }

        public void Play(AudioSource src, AnimationEvent e) {
            if (CheckCounter() == false) {
                return;
            }

            // An intParameter of -1 asks for a random clip, and that branch ignores delay. With
            // one clip or any other intParameter, mainClip is used.
            if (clips.Length > 1 && e.intParameter == -1) {
                PlayRandom(src, e);
            } else if (delay > 0f) {
                PlayDelayed(src, e);
            } else {
                src.PlayOneShot(mainClip, GetVolume(e));
            }
        }

        /// <summary>
        /// Volume is computed only when the timer fires, so a random volume is drawn then and not
        /// at the time of the request.
        /// </summary>
        private void PlayDelayed(AudioSource src, AnimationEvent e) {
            App.promiseTimer.WaitFor(delay)
                .Then(() => {
                    src.PlayOneShot(mainClip, GetVolume(e));
                });
        }

        private void PlayRandom(AudioSource src, AnimationEvent e) {
            // Next excludes its upper bound, so indices 0 to Length-1 are all reachable.
            var rndClipIdx = random.Next(0, clips.Length);
            src.PlayOneShot(clips[rndClipIdx], GetVolume(e));
        }


        /// <summary>
        /// A positive event floatParameter overrides the ranges and is capped at 1. Otherwise a
        /// maxVolume of 0 means a fixed minVolume. Any other maxVolume draws a value that excludes
        /// it, so 200 and 800 give 0.2 to 0.799. minVolume must not exceed maxVolume, because
        /// Random.Next rejects that.
        /// </summary>
        private float GetVolume(AnimationEvent e) {
            if (e.floatParameter > 0f) {
                return Mathf.Min(e.floatParameter,1f);
            }
            return maxVolume == 0
                ? minVolume / 1000f
                : random.Next(minVolume, maxVolume) / 1000f;
        }

        /// <summary>
        /// Trace with _maxCounter drawn as 2 after a played sound: the next two requests raise
        /// _counter to 1 and 2 and are skipped. The third raises it to 3 and plays, then resets it
        /// and draws a new limit from minSkip up to, but excluding, maxSkip.
        /// </summary>
        private bool CheckCounter() {
            if (useSkip == false) {
                return true;
            }

            if (++_counter <= _maxCounter) {
                return false;
            }

            _counter = 0;
            _maxCounter = random.Next(minSkip, maxSkip);
            return true;
        }
    }



    /// <summary>
    /// AnimationThresholdEvent-based sound player extension, references the sounds by string name
    /// </summary>
    public class AnimationSoundExtension : MonoBehaviour, IAnimationSoundPlayer {
        [Header("Audio Sources")]
        public AudioSource vocalAudio;
        public AudioSource sfxAudio;

        [Header("Sounds")]
        public AnimationSound[] sounds;

        /// <summary>
        /// OnEnable runs before Start, so the subscription is live before the initial value is
        /// read. After that, only the Changed event updates the value.
        /// </summary>
        protected bool _soundEnabled;

        private void Start() {
            _soundEnabled = Settings.SOUND.IsEnabled();
        }

        private void OnEnable() {
            Settings.SOUND.Changed += OnSoundSettingChanged;
        }

        private void OnDisable() {
            Settings.SOUND.Changed -= OnSoundSettingChanged;
        }

        private void OnSoundSettingChanged(bool isEnabled) {
            _soundEnabled = isEnabled;
        }

        private void PlaySound(AudioSource src, AnimationEvent e) {
            if (_soundEnabled == false) {
                return;
            }
            // The sound name comes from the event's stringParameter, and all entries with that
            // name play on the same source.
            var sound = sounds.Where(s => s.name == e.stringParameter);

            foreach (var clip in sound) {
                clip.Play(src, e);
            }
        }

        /// <summary>
        /// The two entry points differ only in the AudioSource they route to.
        /// </summary>
        public void PlayVocalSound(AnimationEvent e) {
            PlaySound(vocalAudio, e);
        }

        public void PlaySfxSound(AnimationEvent e) {
            PlaySound(sfxAudio, e);
        }
    }
}
