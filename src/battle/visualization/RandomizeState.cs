/*
 * On each state entry, cross-fades to one of the configured states, picked by weight. The
 * generator is seeded from the battle ID and the unit, so the same battle and unit give the same
 * sequence. Awake builds a cumulative weight table that GetRandomWeightedState searches.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.models;
using UnityEngine;
using Random = UnityEngine.Random;

namespace battle.visualization
{
	public class RandomizeState : StateMachineBehaviour
	{
		[System.Serializable]
		public struct WeightedState
		{
			public string stateName;

			public int layerIndex;

			public int weight;

			public static readonly WeightedState DEFAULT = new WeightedState()
			{
				stateName = string.Empty,
				weight = 1,
				layerIndex = -1
			};
		}

		public WeightedState[] states;

		private int _maxWeight = 0;

		private readonly Dictionary<int, WeightedState> _states = new Dictionary<int, WeightedState>();

		private int _battleID;

		private System.Random _random;


		private static int FF_COUNTER = 0;

		void Awake()
		{
			// Keys are running totals: weights 3, 1, 2 give keys 3, 4, 6 and a maximum of 6. A
			// zero weight repeats the previous key and makes Add throw, so every weight after the
			// first must be positive.
			foreach(var state in states)
			{
				_maxWeight += state.weight;
				_states.Add(_maxWeight, state);
			}
		}


		public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
		{
			// The generator is built once per behaviour instance, on its first entry.
			if (_random == null)
			{
				MaybePrepareRng(animator);
			}
			var state = GetRandomWeightedState();
			if(state.layerIndex < 0){
				animator.CrossFade(state.stateName, 0.1f);
			}else{
				animator.CrossFade(state.stateName, 0.1f, state.layerIndex);
			}
			
		}

		void MaybePrepareRng(Animator anim){
			var battleID = anim.GetInteger("battleID");
			if (_random != null && _battleID == battleID)
			{
				return;
			}
			_battleID = battleID;

			int seed;

			var controller = anim.GetComponent<UnitController>();
			if (controller)
			{
				if (controller.model == null)
				{
					// With no model yet, the seed is random, so this sequence does not repeat.
					_random = new System.Random(Random.Range(0, 100000000));
					return;
				}
				// Example: battle 7, party value 1 and type value 3 give 713.
				seed = battleID * 100;
				seed += (int)controller.model.partyType * 10;
				seed += Models.con.units[controller.model.type].GetTypeValue();
			}
			else
			{
				var fillFighter = anim.GetComponent<FillFighterGenerator>();
				if (fillFighter)
				{
					// Example: battle 7, Saxon (2) and counter 5 give 72005. The static counter is
					// shared and separates fillers of the same type; a Random-type filler adds 0
					// for its type.
					seed = battleID * 10000;
					seed += (int)fillFighter.Type * 1000;
					seed += FF_COUNTER++;
				}
				else
				{
					seed = Random.Range(1, 100000000);
				}
			}
			
			_random = new System.Random(seed);
		}

		WeightedState GetRandomWeightedState()
		{
			// Next(6) returns 0 to 5, and the first key above it wins: 0 to 2 pick the first
			// state, 3 the second, 4 and 5 the third.
			var weight = _random.Next(_maxWeight);
			return _states.First(x => weight < x.Key).Value;
		}

		public static void ResetCounter()
		{
			// Sets the shared counter to 1, not 0, so the next filler's seed adds 1.
			FF_COUNTER = 1;
		}
	}
}
