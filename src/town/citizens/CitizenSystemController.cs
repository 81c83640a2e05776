/*
 * Keeps a town populated with wandering citizens. Show stores the profile and side-building count
 * and activates the object, and Init then runs. Init enables only the spawn points and despawners
 * this town qualifies for and spawns a starting crowd sized at half the active spawn points. It
 * also starts a self-renewing timer that adds one citizen every few seconds while fewer than
 * _maxCitizens exist. _lastSpawn counts seconds since the last timed spawn. Disabling the object
 * destroys all citizens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using battle.visualization;
using drataVio.core;
using drataVio.models;
using drataVio.models.profiles;
using RSG;
using UnityEngine;

namespace town.citizens
{
    public class CitizenSystemController : MonoBehaviour
    {
        public Transform citizenContainer;

        public CitizenController[] citizenPrefabs;
        /// <summary>
        /// Whole-second bounds for the gap between timed spawns; maxSpawnTime is inclusive.
        /// </summary>
        public int minSpawnTime;
        public int maxSpawnTime;

        public CitizenSpawnPoint[] spawnPoints;
        public CitizenDespawner[] despawner;

        public TrainingGroundFighterController tgfc;

        public IPromiseTimer promiseTimer = new PromiseTimer();

        private IUserProfileable _profileable;
        private int _numSideBuildings;

        private int _startingCitizenCount;
        private int _maxCitizens;

        private float _lastSpawn;
        private int _nextSpawn;

        private void Update()
        {
            promiseTimer.Update(Time.deltaTime);
            _lastSpawn += Time.deltaTime;
        }

        private void OnEnable()
        {
            Init(_profileable, _numSideBuildings);
        }

        private void OnDisable()
        {
            CleanUp();
        }

        public void Show(IUserProfileable profileable, int numSideBuildings)
        {
            // SetActive(true) on an already active object raises no OnEnable, so Init is called
            // here in that case. Otherwise OnEnable runs it with the values just stored.
            var wasActive = isActiveAndEnabled;
            CleanUp();

            _profileable = profileable;
            _numSideBuildings = numSideBuildings;
            gameObject.SetActive(true);
            if (wasActive) Init(_profileable, _numSideBuildings);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Init(IUserProfileable profileable, int numSideBuildings)
        {
            _profileable = profileable;
            RefreshSpawnPointsAndDespawner(numSideBuildings);

            // Setup citizens

            // First initial spawn
            var wayPoints = new List<CitizenSpawnPoint>(spawnPoints);
            // Drawing an inactive point uses up that try without removing it, so the starting
            // crowd can be smaller than _startingCitizenCount. Used points are removed, so no two
            // starting citizens share one.
            for (var i = 0; i < _startingCitizenCount; i++)
            {
                if (wayPoints.Count <= 0) break;

                var index = UnityEngine.Random.Range(0, wayPoints.Count);

                // islands cause that a (static) waypoint is not for this town
                if (!wayPoints[index].gameObject.activeSelf) continue;

                SpawnCitizen(wayPoints[index]);
                wayPoints.RemoveAt(index);
            }

            // Second, set up constant (random) spawning of citizens
            SpawnNext();
        }

        private void CleanUp()
        {
            var citizens = citizenContainer.GetComponentsInChildren<CitizenController>();
            foreach (var citizen in citizens)
            {
                Destroy(citizen.gameObject);
            }
        }

        private void RefreshSpawnPointsAndDespawner(int numSideBuildings)
        {
            _maxCitizens = 0;
            Array.ForEach(spawnPoints, e =>
            {
                // SetIsActive runs before the activeSelf check, so the count reflects the new
                // state. For example, 7 active points allow 7 citizens and start with 7 / 2 = 3.
                SetIsActive(e, numSideBuildings);
                if (e.gameObject.activeSelf) _maxCitizens++;
            });
            Array.ForEach(despawner, e => SetIsActive(e, numSideBuildings));
            // The training-ground show runs only when trainingGrounds is present with a value of 3
            // or more.
            tgfc.SetActive(_profileable.builtBuildings.ContainsKey("trainingGrounds") &&
                           _profileable.builtBuildings["trainingGrounds"] >= 3);

            _startingCitizenCount = _maxCitizens / 2;
        }

        private void SetIsActive(Component wp, int numSideBuildings)
        {
            // name must be an integer (SSxx) determining which side building that point depends on
            if (int.TryParse(wp.name, out var sideId))
            {
                // For example, a point named 5 stays active with numSideBuildings 5 and is hidden
                // with 4.
                wp.SetActive(sideId <= numSideBuildings);
            }
            else
            {
                // check that a walkable building exists in the best level for this island
                var active = !Models.town.buildings.ContainsKey(wp.name) || _profileable.builtBuildings.ContainsKey(wp.name);

                // Names that are not in the town building catalog are always active.
                wp.SetActive(active);
            }
        }

        private void SpawnNext()
        {
            // Int Random.Range excludes the upper bound, hence the +1: bounds of 3 and 5 yield a
            // gap of 3, 4 or 5 seconds.
            _nextSpawn = UnityEngine.Random.Range(minSpawnTime, maxSpawnTime + 1);

            promiseTimer.WaitUntil(timeData =>
            {
                // Polls every tick until the time since the last timed spawn reaches _nextSpawn.
                // Update advances _lastSpawn.
                if (_lastSpawn < _nextSpawn) return false;

                // When the population is full, _lastSpawn is not reset, so the wait keeps counting
                // from the last actual spawn.
                if (citizenContainer.childCount < _maxCitizens)
                {
                    // calculate this list every time because of islands
                    var list = spawnPoints.Where(wp => wp.gameObject.activeSelf).ToList();

                    var spawnPoint = list[UnityEngine.Random.Range(0, list.Count)];
                    SpawnCitizen(spawnPoint);
                    _lastSpawn = 0;
                }
                // Each finished wait schedules the next, so spawning continues for as long as the
                // timer is ticked.
                SpawnNext();

                return true;
            });
        }

        private void SpawnCitizen(CitizenSpawnPoint wp)
        {
            var index = UnityEngine.Random.Range(0, citizenPrefabs.Length);
            // Citizens go under citizenContainer, whose child count is the population check in
            // SpawnNext.
            var citizenController = Instantiate(citizenPrefabs[index], citizenContainer);

            citizenController.Init(wp);
        }
    }
}
