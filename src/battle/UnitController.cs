/*
 * Drives one battle unit's visuals (placement, facing, attack, hit and death) around a UnitModel
 * whose amount reaching zero marks the unit dead. Shoot positions attacker and target, starts the
 * attack and returns a promise. EndShootAnimation resolves that promise when an animator state
 * exits, and a 5 second timer settles it if no exit comes. HitTargetWithDamage passes the stored
 * damage to the target's GetHit. Once the death state has played through, OnAnimationUpdate sinks
 * and deactivates the unit, unless MaybeInterruptDying revives it first. Every wait runs on a
 * PromiseTimer advanced in Update.
 */
using System;
using drataVio.models;
using drataVio.animations;
using drataVio.core;
using RSG;
using UnityEngine;
using Random = UnityEngine.Random;

namespace battle
{
	using play;
	public class UnitController : MonoBehaviour, battle.visualization.IAnimatedUnit,
	IAnimationExitListener, IAnimationUpdateListener
    {
		private const float TARGET_TIME_SCALE = 0.2f;
		private const float TIMESCALE_TRANSITION_DURATION = 0.2f;

		public Animator animator;

		public DefenderStartUi startUi;

        UnitController _lastTarget;
	    int _lastDamage;
	    Promise _pendingShootingPromise;
	    IPromise _rotationTimerPromise;

	    /// <summary>
	    /// Advanced only in Update with scaled deltaTime, so its waits stretch with Time.timeScale
	    /// and stop while the object is inactive.
	    /// </summary>
	    private PromiseTimer _promiseTimer = new PromiseTimer();

	    float _shotDuration;

	    int _shotAnimationLoops;
	    
		/// <summary>
		/// Parameter names are hashed once so that animator calls skip the string lookup.
		/// </summary>
		public static readonly int ANIMATOR_DEAD = Animator.StringToHash("die");
		public static readonly int ANIMATOR_VICTORY = Animator.StringToHash("cheer");
		
		public static readonly int ANIMATOR_HIT = Animator.StringToHash("hit");
		
		public static readonly int ANIMATOR_ATTACK = Animator.StringToHash("attack");
			    
		/// <summary>
		/// _deadPromiseStarted is set when sinking begins; _dyingInterrupted is set when a revived
		/// unit must cancel it.
		/// </summary>
		bool _deadPromiseStarted;
		bool _dyingInterrupted;

		bool _finalBlow;

		public PositionController position { get; private set; }
		public PlayPositionController actionPosition{
			get{ return position as PlayPositionController;}
		}
	    public UnitModel model { get; private set; }

		public bool entering { get; private set; }
		public bool running { get; private set; }

		public bool dead { get; private set; }


		void Update()
		{
			_promiseTimer.Update(Time.deltaTime);
		}

		public void SetData(UnitModel model, PositionController position)
        {
            WarpToPosition(position);
			SetData(model);
		}

		public void SetData(UnitModel model)
		{
			this.model = model;
			entering = true;
			// Each call subscribes another handler, and none is removed here.
			model.AmountChanged += (e, a) => {
				if (a.newAmount == 0)
				{
					dead = true;
					running = false;
					ShowDeathOverlay();
					animator.SetBool(ANIMATOR_DEAD, true);
				}
			};
		}

		public void DisableStartUi()
		{
			startUi.Disable();
		}
		
		public void WarpToPosition(PositionController newPosition)
		{
			position = newPosition;
			WarpTo(position.transform.position);
		}

		public void WarpTo(Vector3 pos)
		{
			transform.position = pos;
		}

		public void GetHit(int damage)
		{
			// Reads as (dead && !_dyingInterrupted) || amount == 0. A dying unit ignores hits
			// unless it was revived, and an empty stack takes no damage.
			if(dead && !_dyingInterrupted || model.amount == 0)
			{
				return;
			}
			animator.SetTrigger(ANIMATOR_HIT);
			// The unit's own definition, looked up by type, is passed as the damage origin. The
			// drop in amount raises AmountChanged, which can mark this unit dead.
			model.ApplyDamage(Models.con.units[model.type], damage);
		}

		public void SetTarget(UnitController target)
		{
			_lastTarget = target;

			// Both units meet at the own unit's action spot. An own attacker stands on its
			// actionPosition and sends the target to that spot's targetPosition. An opponent
			// attacker sends the target to the target's own actionPosition and stands on its
			// targetPosition. The position involved must be a PlayPositionController, or
			// actionPosition is null.
			if(model.partyType == BattlePartyType.OWN)
			{
				WarpTo(actionPosition.transform.position);
				_lastTarget.WarpTo(actionPosition.targetPosition.position);
			}else{
				_lastTarget.WarpTo(_lastTarget.actionPosition.transform.position);
				WarpTo(_lastTarget.actionPosition.targetPosition.position);
			}

			// Facing is set after both warps so that each unit looks at the other's final
			// location.
			transform.LookAt(_lastTarget.transform);
			_lastTarget.transform.LookAt(transform);
		}

		public IPromise Shoot(UnitController target, int damage)
		{
			// A revived unit is restored before it attacks.
			MaybeInterruptDying();

			_lastDamage = damage;

			_pendingShootingPromise = new Promise();

			SetTarget(target);

			animator.SetTrigger(ANIMATOR_ATTACK);

			// Example: a target amount of 12 against damage 15 gives true; an amount of 20 gives
			// false.
			_finalBlow = target.model.amount <= damage;

			// Settles on the attack promise or 5 seconds, whichever comes first. It then waits 1.5
			// seconds if either side is dying and not revived, otherwise 0.15 seconds. The dead
			// flags are read when the race settles, not when Shoot is called.
			return Promise.Race( _pendingShootingPromise, _promiseTimer.WaitFor(5f) ).Then( () => _promiseTimer.WaitFor(((_lastTarget.dead && !_lastTarget._dyingInterrupted) || (dead && !_dyingInterrupted))? 1.5f: 0.15f));
		}

		public void Cheer()
		{
			animator.SetTrigger(ANIMATOR_VICTORY);
		}

		public void ShowDeathOverlay()
		{
			Camera.main.GetComponent<DeathOverlay>().Run();
		}

		public void MaybeInterruptDying()
		{
			// Acts only once sinking has started; a unit still playing its die animation is left
			// alone.
			if (!dead || !_deadPromiseStarted)
			{
				return;
			}
			Debug.LogWarning("unit resurrected: " + model.type);
			_dyingInterrupted = true;
			gameObject.SetActive(true);

			// Resets the local height to 0, undoing the downward translation applied while
			// sinking.
			var pos = transform.localPosition;
			pos.y = 0f;
			transform.localPosition = pos;
		}

		public void EndShootAnimation()
		{
			// Clearing the field before Resolve makes repeated calls harmless, since every state
			// exit reported to OnAnimationExit lands here.
			if (_pendingShootingPromise == null) { return; }

			var promise = _pendingShootingPromise;
			_pendingShootingPromise = null;
			_finalBlow = false;
			
			promise.Resolve();
		}

		public void HitTargetWithDamage()
		{
			if (_lastTarget)
			{
				_lastTarget.GetHit(_lastDamage);
			}
		}

		public void HitTarget()
		{
			if (_lastTarget)
			{
				_lastTarget.animator.SetTrigger(ANIMATOR_HIT);
			}
		}

		public void RestoreTimescale()
		{
		}

		public void SlowdownTimescale()
		{
		}
		
		public void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			EndShootAnimation();
		}

		public void OnAnimationUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Starts at most once, only after the unit is dead and the current state's
			// normalizedTime reaches 1, meaning the state has played through at least once.
			if (!dead || _deadPromiseStarted || stateInfo.normalizedTime < 1f)
			{
				return;
			}

			_deadPromiseStarted = true;
			// The predicate runs on every timer update. After the first second the unit sinks a
			// third of a unit per second, and the wait stops at 4 seconds or on interruption,
			// about one unit down in total.
			_promiseTimer.WaitUntil(td =>
				{
					if(td.elapsedTime > 1f){
						transform.Translate(new Vector3(0f, -td.deltaTime / 3f, 0f));
					}
					return _dyingInterrupted || td.elapsedTime > 4f;

				}
			)
			.Then(() =>
				{
					// An interrupted sequence rejects instead of resolving, so the unit stays
					// active.
					if (_dyingInterrupted)
					{
						return Promise.Rejected(new Exception("dying interrupted"));
					}
					gameObject.SetActive(false);
					return Promise.Resolved();
				}
			).Done();
		}
    }
}
