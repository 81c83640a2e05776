/*
 * Drives one cutscene character through a NavMeshAgent, an Animator and audio sources. Begin
 * applies the patch texture and then prepares every AAction component on the actions object,
 * joining their promises into one. RunToPosition sets the destination, and Update polls the agent
 * each frame: it raises the stopping flag shortly before arrival, and ProcessDestinationReached
 * clears the movement state, resets the path and raises OnDestinationReached. Rotations run as
 * coroutines that wait behind one another through the rotating flag. The running, stopping,
 * shooting and dead flags only reach the Animator when UpdateAnimator runs, so every change to
 * them is followed by that call.
 */
using RSG;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Assertions;
using Debug = UnityEngine.Debug;

namespace drataVio.cutscene.unit
{
    public class Unit : MonoBehaviour
    {
        /// <summary>
        /// Extra distance beyond stoppingDistance at which stopping switches on, so the run
        /// animation ends just before arrival. With stoppingDistance 0.5, stopping starts at a
        /// remaining distance of 0.7 or less, and arrival comes at 0.5 or less.
        /// </summary>
        private const float STOP_RUNNING_OFFSET = 0.2f;
        /// <summary>
        /// Rotation progress gained per second. The slerp fraction reaches 1 after about 1 / 0.6 ≈
        /// 1.67 seconds.
        /// </summary>
        private const float ROTATION_SPEED = 0.6f;

        public delegate void DestinationReached(Unit unit);

        #region CONSTANTS
        /// <summary>
        /// These hashes are computed once per instance, so SetBool does not hash the parameter
        /// names on each call.
        /// </summary>
        public readonly int ANIMATOR_DEAD = Animator.StringToHash("dead");
        public readonly int ANIMATOR_SHOOTING = Animator.StringToHash("shooting");
        public readonly int ANIMATOR_RUNNING = Animator.StringToHash("running");
        public static readonly Dictionary<string, float> lastShootTime = new Dictionary<string, float>
        {
            { "assault", 1.11f },
            { "engineer", 0.01f },
            { "recon", 40f/200f },
            { "specops", 210f/200f },
            { "support", 42f/200f },
            { "trooper", 1.17f },
            { "scarecrow", 16f/5f }
        };

        public static readonly Dictionary<string, float> shootLoopTime = new Dictionary<string, float>
        {
            { "assault", 2.1f },
            { "engineer", 208f/200f },
            { "recon", 1.14f },
            { "specops", 2.1f },
            { "support", 230f/200f },
            { "trooper", 2.15f },
            { "scarecrow", 4.26f }
        };
        #endregion

        #region PUBLIC
        public string battleType;
        public string currentAction;

        public Transform actions;
        public GameObject shadow;
        public Animator animator;
        public NavMeshAgent navMeshAgent;
        public SkinnedMeshRenderer meshRenderer;
        public Texture2D groupPatch;
        public AudioSource shootingAudioSource;
        public AudioSource runAudioSource;
        public AudioSource deadAudioSource;
        public bool rotating { get; private set; }
        public bool running { get; private set; }
        public bool stopping { get; private set; }
        public bool shooting { get; private set; }
        public bool dead { get; private set; }

        /// <summary>
        /// Raised from ProcessDestinationReached. RunToPosition drops every existing handler before
        /// it adds the callback it is given, and handlers stay subscribed after they fire.
        /// </summary>
        public event DestinationReached OnDestinationReached;

        /// <summary>
        /// Uses GetComponents, so only AAction components on the actions object itself are read,
        /// not those on its children. Each Prepare call gets the cutscene and this unit. If there
        /// are no actions, the list is empty.
        /// </summary>
        private List<IPromise> PrepareActions(ACutscene parent)
        {
            List<IPromise> returnValues = new List<IPromise>();

            AAction[] acs = actions.GetComponents<AAction>(); 
            foreach (AAction action in acs)
            {
                returnValues.Add(action.Prepare(parent, this));
            }

            return returnValues;
        }

        public IPromise Begin(ACutscene parent)
        {
            SetGroupPatch();
            // The patch is set before any action is prepared. The promise resolves once every
            // Prepare promise resolves and rejects if any of them rejects, and an empty list
            // resolves at once.
            return Promise.All(PrepareActions(parent));
        }

        public bool IsOnTargetPosition(Vector3 pos)
        {
            // Measures straight-line distance, not the length of the path, and the test is
            // inclusive.
            return Vector3.Distance(transform.position, pos) <= navMeshAgent.stoppingDistance;
        }

        public void SetRotationToTargetPosition(Vector3 pos)
        {
            // The direction keeps any height difference, so a target above or below the unit tilts
            // it.
            Vector3 direction = pos - transform.position;
            transform.rotation = Quaternion.LookRotation(direction);
        }

        public void SetWorldPosition(Transform pos)
        {
            // Only the flag is cleared here, so the Animator's dead parameter keeps its old value
            // until the next UpdateAnimator call.
            dead = false;
            navMeshAgent.Warp(pos.position);
            // Copies the local Euler angles of pos, not its world rotation.
            navMeshAgent.transform.localEulerAngles = pos.localEulerAngles;
        }

        /// <summary>
        /// Clears all motion flags so UpdateAnimator shows only the death state. Because running
        /// becomes false, Update stops polling, so ProcessDestinationReached and its event do not
        /// fire for a path already in progress. Coroutines that are already running keep going.
        /// </summary>
        public void Die()
        {
            if (running)
            {
                running = false;
            }
            if (stopping)
            {
                stopping = false;
            }
            if (shooting)
            {
                shooting = false;
            }
            if (rotating)
            {
                rotating = false;
            }

            dead = true;
            UpdateAnimator();
        }

        public void RunToPosition(Vector3 pos, DestinationReached onDestinationReached = null)
        {
            // A target already within stopping distance is ignored. No callback fires, and
            // existing handlers stay as they are.
            if (Vector3.Distance(pos, transform.position) <= navMeshAgent.stoppingDistance)
            {
                return;
            }

            navMeshAgent.SetDestination(pos);
            running = true;
            stopping = false;

            UpdateAnimator();

            // A non-null callback replaces all earlier handlers. Passing null keeps the current
            // ones.
            if (onDestinationReached != null)
            {
                ClearOnDestinationReached();
                OnDestinationReached += onDestinationReached;
            }
        }

        public void SetRotation(Quaternion q)
        {
            StartCoroutine(RotateCoroutine(q));
        }

        /// <summary>
        /// The turn toward the target waits in the rotation queue, but shooting is set at once, so
        /// the shooting animation can start before the unit faces the target. Each call starts its
        /// own timer, so an earlier call's timer can clear shooting that a later call set.
        /// </summary>
        public void ShootAt(Transform target, float shootTime)
        {
            StartCoroutine(RotateCoroutine(Quaternion.LookRotation(target.position - transform.position)));
            shooting = true;
            UpdateAnimator();
            StartCoroutine(StopShootingCoroutine(shootTime));
        }

        private IEnumerator StopShootingCoroutine(float shootTime)
        {
            yield return new WaitForSeconds(shootTime);
            shooting = false;
            UpdateAnimator();
        }

        public void LookAt(Transform target)
        {
            StartCoroutine(RotateCoroutine(Quaternion.LookRotation(target.position - transform.position)));
        }

        /// <summary>
        /// Waits frame by frame until no other rotation is in progress. It then slerps from the
        /// current rotation toward the target with a fraction that grows each frame, so the turn
        /// eases out and lands exactly on the target when progress reaches 1. At 60 fps, progress
        /// grows by 0.01 per frame, which takes about 100 frames.
        /// </summary>
        IEnumerator RotateCoroutine(Quaternion rotation)
        {
            while (rotating)
            {
                yield return 0;
            }

            rotating = true;
            float _rotationProgress = 0f;
            while (_rotationProgress < 1f)
            {
                _rotationProgress += ROTATION_SPEED * Time.deltaTime;
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Math.Min(1f, _rotationProgress));
                yield return 0;
            }

            rotating = false;
        }

        private void UpdateAnimator()
        {
            animator.SetBool(ANIMATOR_DEAD, dead);
            // Shooting is hidden while running. The run animation turns off once stopping is set,
            // even though running is still true.
            animator.SetBool(ANIMATOR_SHOOTING, !running && shooting);
            animator.SetBool(ANIMATOR_RUNNING, running && !stopping);

            // The run sound follows running alone, so it keeps playing during the stopping phase.
            if (running && !runAudioSource.isPlaying)
            {
                runAudioSource.Play();
            }
            else if (!running && runAudioSource.isPlaying)
            {
                runAudioSource.Stop();
            }
        }

        private void Update()
        {
            // Nothing is checked until a path has been computed, which keeps a pending path from
            // counting as arrival.
            if (!running || navMeshAgent.pathPending)
            {
                return;
            }

            // The shadow follows the unit at a fixed small height, and only while the unit is
            // running.
            shadow.transform.position = new Vector3(transform.position.x, 0.002f, transform.position.z);

            // When no path is left after computation, this counts as arrival, so the unit never
            // stays in the running state.
            if (!navMeshAgent.hasPath)
            {
                ProcessDestinationReached();
                return;
            }

            // This runs before the arrival check, so stopping and arrival can both happen in one
            // frame. ProcessDestinationReached then clears stopping again.
            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance + STOP_RUNNING_OFFSET)
            {
                stopping = true;
                UpdateAnimator();
            }

            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
            {
                ProcessDestinationReached();
            }
        }

        private void ProcessDestinationReached()
        {
            running = false;
            stopping = false;
            UpdateAnimator();
            // State is reset before the event fires, so a handler can call RunToPosition to start
            // a new run.
            navMeshAgent.CompleteOffMeshLink();
            navMeshAgent.ResetPath();

            if (OnDestinationReached != null)
            {
                OnDestinationReached(this);
            }
        }

        public void ClearOnDestinationReached()
        {
            OnDestinationReached = null;
        }

        public void SetGroupPatch()
        {
            // Reading materials gives per-renderer copies, and Unity adds " (Instance)" to their
            // names, which is why that suffix is part of the match.
            Material group_patch = Array.Find(meshRenderer.materials, e => e.name == "npcPatch (Instance)");
            if (group_patch == null)
            {
                Debug.LogError("cutscene unit group patch not found");
                return;
            }
            // If no texture is assigned, the material gets the empty texture and a warning is
            // logged, instead of keeping whatever it showed before.
            if (groupPatch == null)
            {
                group_patch.mainTexture = global::scene.ResourceHolder.emptyTexture2D;
                Debug.LogWarning("cutscene unit group patch not set");
                return;
            }

            group_patch.mainTexture = groupPatch;
        }
        #endregion
    }
}
