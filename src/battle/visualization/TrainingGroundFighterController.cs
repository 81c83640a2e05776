/*
 * Runs an endless training-ground show. After a delay, two randomly chosen fighter prefabs spawn
 * one after the other and walk in along their own waypoint lists. They fight for a set time, then
 * walk back and vanish, and the cycle repeats. Update ticks the shared promiseTimer that every
 * fighter step waits on, and it starts a new round whenever _isRunning is false. Disabling the
 * object destroys the fighters and drops the pending chain.
 */
using System.Linq;
using RSG;
using UnityEngine;

namespace battle.visualization
{
    public class TrainingGroundFighterController : MonoBehaviour
    {
        [SerializeField]
        private TrainingGroundFighter[] _fighterPrefabs;
        [SerializeField]
        private Transform _fighterContainer;
        [SerializeField]
        private Transform _spawnPoint;

        [SerializeField]
        private Transform[] _waypointsLeft;
        [SerializeField]
        private Transform[] _waypointsRight;

        /// <summary>
        /// Seconds waited before each round, including the first.
        /// </summary>
        [SerializeField]
        private float _delayTime = 10;
        
        /// <summary>
        /// Seconds both fighters stay in the attack state.
        /// </summary>
        [SerializeField]
        private float _fightTime = 30;

        /// <summary>
        /// Created lazily in Update and set to null in CleanUp when a chain is pending. Fighters
        /// read it through this field.
        /// </summary>
        public IPromiseTimer promiseTimer;
        
        private TrainingGroundFighter _fighterLeft;
        private TrainingGroundFighter _fighterRight;

        private bool _isRunning;
        private IPromise _pending;
        
        private void Update()
        {
            if (promiseTimer == null) promiseTimer = new PromiseTimer();
            promiseTimer.Update(Time.deltaTime);
            
            // Only one round chain exists at a time. StartLoop sets the flag synchronously before
            // returning.
            if (_isRunning) return;
            
            _pending = StartLoop();
        }

        private void OnDisable()
        {
            CleanUp();
        }

        private void CleanUp()
        {
            var fighters = _fighterContainer.GetComponentsInChildren<TrainingGroundFighter>();
            foreach (var citizen in fighters)
            {
                Destroy(citizen.gameObject);
            }

            _isRunning = false;

            if (promiseTimer == null || _pending == null) return;
            promiseTimer.Cancel(_pending);
            // The old timer is no longer ticked, so none of its waits resume. The next Update
            // creates a fresh timer.
            promiseTimer = null;
            _pending = null;
        }

        private IPromise StartLoop()
        {
            _isRunning = true;
            
            // Steps run strictly in sequence: the right fighter spawns only after the left one has
            // finished walking in.
            return promiseTimer.WaitFor(_delayTime)
                .Then(EntranceLeft)
                .Then(EntranceRight)
                .Then(Fight)
                .Then(Outro)
                .Then(() =>
                {
                    _isRunning = false;
                    return Promise.Resolved();
                })
                .Catch(exception => { });
        }
        
        private IPromise EntranceLeft()
        {
            // Each fighter looks at the last waypoint of the other side, where its opponent will
            // end up, so the two face each other.
            _fighterLeft = Spawn(_waypointsLeft, _waypointsRight.Last().transform);
            
            return _fighterLeft.WalkToTheFight();
        }

        private IPromise EntranceRight()
        {
            _fighterRight = Spawn(_waypointsRight, _waypointsLeft.Last().transform);

            return _fighterRight.WalkToTheFight();
        }
        
        /// <summary>
        /// Both fighters start together because Fight resolves immediately. A one-second pause
        /// follows the stop, before Outro.
        /// </summary>
        private IPromise Fight()
        {
            return
                _fighterLeft.Fight()
                    .Then(_fighterRight.Fight)
                    .Then(() => promiseTimer.WaitFor(_fightTime))
                    .Then(_fighterLeft.StopFighting)
                    .Then(_fighterRight.StopFighting)
                    .Then(() => promiseTimer.WaitFor(1));
        }

        /// <summary>
        /// The right fighter starts walking back only after the left one has faded out and been
        /// destroyed.
        /// </summary>
        private IPromise Outro()
        {
            return 
                _fighterLeft.WalkBack()
                    .Then(_fighterRight.WalkBack);
        }

        private TrainingGroundFighter Spawn(Transform[] wayPoints, Transform lookAt)
        {
            // The integer Random.Range excludes the upper bound, so any index from 0 to Length-1
            // can be picked.
            var index = Random.Range(0, _fighterPrefabs.Length);
            var prefab = _fighterPrefabs[index];
            
            var citizenController = Instantiate(prefab, _spawnPoint);
            // Assigning parent this way keeps the spawn point's world pose. Being under the
            // container is what lets CleanUp find the fighter.
            citizenController.transform.parent = _fighterContainer;
            citizenController.Init(this, wayPoints, lookAt);

            return citizenController;
        }
    }
}
