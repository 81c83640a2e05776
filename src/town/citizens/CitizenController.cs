/*
 * Animates one town citizen. Init places it on a spawn point, fades it in, and then walks it from
 * waypoint to waypoint, each time asking the current point for the next one given the previous
 * one. It owns its own promiseTimer, ticked in Update, so all its waits stop when the object is
 * destroyed. Walking ends when a point returns no successor. Entering a CitizenDespawner trigger
 * fades the citizen out and destroys it.
 */
using System;
using drataVio.core;
using RSG;
using UnityEngine;
using UnityEngine.AI;

namespace town.citizens
{
    public class CitizenController : MonoBehaviour
    {
        // For sorting smaller hightes in front of bigger ones (strange workaround)
        private static int PRIORITY = 1;

        public NavMeshAgent navMeshAgent;

        public Animator animator;

        private readonly IPromiseTimer _promiseTimer = new PromiseTimer();
        private ICitizenWayPoint _previousWayPoint;
        private ICitizenWayPoint _currentWayPoint;

        private void Update()
        {
            _promiseTimer.Update(Time.deltaTime);
        }

        public void Init(CitizenSpawnPoint spawnPoint)
        {
            _currentWayPoint = spawnPoint;
            _previousWayPoint = null;

            // workaround
            PRIORITY = (PRIORITY + 1) % 100;
            name = "citizen " + PRIORITY;
            // Warp places the agent directly without pathing, so it starts exactly on the spawn
            // point.
            navMeshAgent.Warp(spawnPoint.Position);
            navMeshAgent.avoidancePriority = PRIORITY;
            transform.rotation = spawnPoint.transform.rotation;

            FadeIn().Then(WalkToNextWayPoint);
        }

        private IPromise WalkToNextWayPoint()
        {
            var next = _currentWayPoint.GetNext(_previousWayPoint);
            // A null successor, as a despawner returns, stops the walk chain here.
            if (next == null) return null;

            // The previous point is passed to GetNext on the next step, so the choice can depend
            // on where the citizen came from.
            _previousWayPoint = _currentWayPoint;
            _currentWayPoint = next;

            navMeshAgent.SetDestination(next.Position);

            // Waits for a path, picks a random walk speed from 0.9 to 1.1, waits for arrival
            // within stoppingDistance, then recurses.
            return _promiseTimer.WaitUntil(a => navMeshAgent.hasPath)
                .Then(() => animator.SetFloat("speed", UnityEngine.Random.Range(0.9f, 1.1f)))
                .Then(_promiseTimer.WaitUntilFunc(a => navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance))
                .Then(WalkToNextWayPoint);
        }

        private void OnTriggerEnter(Collider other)
        {
            // Colliders other than despawners are ignored.
            if (!other.GetComponent<CitizenDespawner>()) return;

            FadeOut();
        }

        private IPromise FadeIn()
        {
            var smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            var i = 0f;
            // Elapsed seconds serve as alpha, giving a fade of about one second; the end is
            // clamped to exactly 1.
            return _promiseTimer.WaitUntil(timeData =>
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

        private IPromise FadeOut()
        {
            var smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            var i = 1f;
            // Destroying the object also ends any walk chain, since nothing ticks this citizen's
            // timer afterward.
            return _promiseTimer.WaitUntil(timeData =>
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
    }
}
