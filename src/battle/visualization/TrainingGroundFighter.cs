/*
 * Drives one scripted training-ground fighter through a fixed lifecycle. Init dresses it and turns
 * it toward its opponent. WalkToTheFight fades it in and walks it forward through its waypoints.
 * Fight and StopFighting switch the attack animation on and off, and WalkBack walks the same
 * waypoints in reverse before fading the fighter out and destroying it. Every timed step waits on
 * the owning controller's promiseTimer, so the fighter only advances while that timer is being
 * updated, and Init must run before any other call. _currentWaypointIndex is the shared cursor:
 * WalkIn raises it to the last waypoint and WalkOut lowers it until it drops below zero.
 */
using drataVio.core;
using RSG;
using UnityEngine;
using UnityEngine.AI;

namespace battle.visualization
{
    public class TrainingGroundFighter : MonoBehaviour
    {
        private TrainingGroundFighterController _controller;

        private FillFighterGenerator _fighter;

        private Transform[] _waypoints;
        private int _currentWaypointIndex;

        private Transform _fightLookAt;

        private Animator _animator;
        private NavMeshAgent _navMeshAgent;

        /// <summary>
        /// Call right after instantiation. The animator and NavMeshAgent are read from the
        /// FillFighterGenerator's object, so the prefab needs all three components.
        /// </summary>
        public void Init(
            TrainingGroundFighterController controller, Transform[] wayPoints, Transform lookAt)
        {
            _controller = controller;
            _waypoints = wayPoints;
            _fightLookAt = lookAt;

            _fighter = GetComponent<FillFighterGenerator>();
            _animator = _fighter.GetComponent<Animator>();
            _navMeshAgent = _fighter.GetComponent<NavMeshAgent>();

            // Faces the point where the opponent will stand. Fight repeats this because the agent
            // may have turned while walking.
            _fighter.transform.LookAt(_fightLookAt);
            
            _fighter.Generate(FillFighterGenerator.CharacterType.Viking, null);
        }

        public IPromise WalkToTheFight()
        {
            return 
                FadeIn()
                    .Then(WalkIn);
        }

        /// <summary>
        /// Resolves as soon as the attack animation is started. isAttacking stays set until
        /// StopFighting clears it, so the caller decides how long the fight lasts.
        /// </summary>
        public IPromise Fight()
        {
            _fighter.transform.LookAt(_fightLookAt);

            _animator.SetBool("isAttacking", true);
            _animator.SetTrigger("attack");

            return Promise.Resolved();
        }

        public IPromise WalkBack()
        {
            return WalkOut()
                .Then(FadeOut);
        }

        private IPromise FadeIn()
        {
            var smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            var i = 0f;
            // Elapsed seconds are used directly as alpha, so the fade takes about one second. The
            // last pass sets alpha to exactly 1 because i usually overshoots, e.g. 0.98 + 0.03 =
            // 1.01.
            return _controller.promiseTimer.WaitUntil(timeData =>
            {
                i += timeData.deltaTime;
                foreach (var smr in smrs)
                {
                    // ReSharper disable once Unity.InefficientPropertyAccess
                    smr.material.color = new Color(1, 1, 1, i);
                }
                if (i < 1) return false;

                foreach (var smr in smrs)
                {
                    // ReSharper disable once Unity.InefficientPropertyAccess
                    smr.material.color = new Color(1, 1, 1, 1);
                }

                return true;
            });
        }

        private IPromise WalkIn()
        {
            // The index starts at 0, so waypoint 0 is treated as the start and is never targeted
            // on the way in. With three waypoints the fighter walks to 1, then 2, and stops there.
            if (_currentWaypointIndex >= _waypoints.Length - 1)
            {
                _animator.SetFloat("speed", 0);

                return Promise.Resolved();
            }

            _currentWaypointIndex++;

            _navMeshAgent.SetDestination(_waypoints[_currentWaypointIndex].position);

            // The arrival check waits until a path exists, so it is not run against a path that is
            // still being computed. A random speed of 0.8 to 1 varies the gait, and the recursion
            // then moves on to the next waypoint.
            return _controller.promiseTimer.WaitUntil(a => _navMeshAgent.hasPath)
                .Then(() => _animator.SetFloat("speed", Random.Range(0.8f, 1f)))
                .Then(_controller.promiseTimer.WaitUntilFunc(
                    a => _navMeshAgent.remainingDistance <= _navMeshAgent.stoppingDistance))
                .Then(WalkIn);
        }

        private IPromise WalkOut()
        {
            // Decrements before moving, so from index 2 the fighter walks to 1 and then 0. When
            // the index reaches -1, the promise resolves on the next timer tick.
            _currentWaypointIndex--;
            if (_currentWaypointIndex < 0)
            {
                return _controller.promiseTimer.WaitUntil(timeData => { return true; });
            }

            _navMeshAgent.SetDestination(_waypoints[_currentWaypointIndex].position);

            return _controller.promiseTimer.WaitUntil(a => _navMeshAgent.hasPath)
                .Then(() => { _animator.SetFloat("speed", Random.Range(0.8f, 1f)); })
                .Then(_controller.promiseTimer.WaitUntilFunc(
                    a => _navMeshAgent.remainingDistance <= _navMeshAgent.stoppingDistance))
                .Then(WalkOut);
        }

        private IPromise FadeOut()
        {
            var smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            var i = 1f;
            // Alpha falls by elapsed seconds. At zero the whole fighter object is destroyed, so
            // the controller's reference to it is dead once WalkBack resolves.
            return _controller.promiseTimer.WaitUntil(timeData =>
            {
                i -= timeData.deltaTime;
                foreach (var smr in smrs)
                {
                    // ReSharper disable once Unity.InefficientPropertyAccess
                    smr.material.color = new Color(1, 1, 1, i);
                }

                if (i > 0) return false;

                Destroy(gameObject);
                return true;
            });
        }

        /// <summary>
        /// Resolves immediately. The controller's one-second wait after this call is what spaces
        /// the stop from the walk back.
        /// </summary>
        public IPromise StopFighting()
        {
            _animator.SetBool("isAttacking", false);
            _animator.SetTrigger("stopAttacking");

            return Promise.Resolved();
        }
    }
}
