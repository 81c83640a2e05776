/*
 * Runs every registered timer from one coroutine on App.instance, created on first use and
 * stepping about once per server second. Registering or deregistering calls HandleCoroutine, which
 * starts the coroutine when timers exist and stops it when the list is empty. Timer counts down to
 * an end time with optional tick and done callbacks and removes itself at the end. UpTimer reports
 * elapsed seconds until it is deregistered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace drataVio.core
{
	public sealed class TimerController
	{
		private static TimerController _instance;

		/// <summary>
		/// List order is the order timers tick within one step.
		/// </summary>
		private readonly List<ITimer> _timers = new List<ITimer>();
		private Coroutine _tickCoroutine;

		public TimerController() { }

		private static TimerController Instance()
		{
			return _instance ?? (_instance = new TimerController());
		}

		public static UpTimer RegisterUpTimer(DateTime start, UpTimer.TickDelegate tick)
		{
			TimerController timerController = Instance();

			UpTimer upTimer = new UpTimer(start, tick);
			timerController._timers.Add(upTimer);

			timerController.HandleCoroutine();
			return upTimer;
		}

		public static Timer RegisterTimer(DateTime end, Timer.DoneDelegate doneDelegate)
		{
			// An interval of 1 means a tick every second.
			return RegisterTimer(end, null, 1, doneDelegate);
		}

		public static Timer RegisterTimer(DateTime end, Timer.TickDelegate tickDelegate)
		{
			return RegisterTimer(end, tickDelegate, 1, null);
		}

		public static Timer RegisterTimer(DateTime end, Timer.TickDelegate tickDelegate, Timer.CountType countType, Timer.DoneDelegate doneDelegate)
		{
			// CountType.Passed casts to interval 1.
			return RegisterTimer(end, tickDelegate, (int) countType, doneDelegate);
		}

		public static Timer RegisterTimer(DateTime end, Timer.TickDelegate tickDelegate, int interval)
		{
			return RegisterTimer(end, tickDelegate, interval, null);
		}

		public static Timer RegisterTimer(DateTime end, Timer.TickDelegate tickDelegate, int interval, Timer.DoneDelegate doneDelegate)
		{
			TimerController timerController = Instance();

			var timer = new Timer(end, tickDelegate, interval, doneDelegate);
			timerController._timers.Add(timer);

			timerController.HandleCoroutine();
			return timer;
		}

		public static void DeregisterTimer(ITimer timer)
		{
			TimerController timerController = Instance();

			timerController._timers.Remove(timer);
			timerController.HandleCoroutine();
		}

		private void HandleCoroutine()
		{
			// Keeps exactly one coroutine while timers exist: it starts one only if none runs, and
			// stops it only when the list is empty.
			if (_tickCoroutine == null && _timers.Count >= 1)
			{
				_tickCoroutine = App.instance.StartCoroutine(Tick());
			}
			else if (_tickCoroutine != null && _timers.Count == 0)
			{
				App.instance.StopCoroutine(_tickCoroutine);
				_tickCoroutine = null;
			}
		}

		private IEnumerator Tick()
		{
			// WHILE LOOP
			while (_timers.Count > 0)
			{
				DateTime serverNow  = App.ServerNow;

				// Iterates over a copy, because a Timer deregisters itself during HandleTick and
				// that would break enumeration of the live list.
				foreach (var timer in _timers.ToArray())
				{
					try
					{
						timer.HandleTick(serverNow);
					}
					catch (Exception ex)
					{
						// A failing timer is logged, and the remaining timers still tick.
						Debug.LogException(ex);
					}
				}

				// Waits until the next whole server second: at .250 it waits 0.75 seconds.
				yield return new WaitForSeconds(1f - serverNow.Millisecond * 0.001f);
			}

			// The loop ends when no timers remain. This clears _tickCoroutine so the next
			// registration starts a fresh coroutine.
			HandleCoroutine();
		}

		public interface ITimer
		{
			void HandleTick(DateTime serverUtc);
		}

		public sealed class Timer : ITimer
		{
			public delegate void TickDelegate(double remainingSeconds);

			public delegate void DoneDelegate();

			// Which seconds tick: Passed ticks on every passed second (its value is the interval).
			public enum CountType { Passed = 1 }

			private readonly DateTime _end;
			private readonly TickDelegate _tick;
			private readonly int _interval;
			private readonly DoneDelegate _done;

			public Timer(DateTime end, TickDelegate tick, int interval, DoneDelegate done)
			{
				_end      = end;
				_tick     = tick;
				_interval = interval;
				_done     = done;
			}

			/// <summary>
			/// Ticks when the ceiling of the remaining time is a multiple of the interval. With
			/// interval 5, 9.3 seconds left (ceiling 10) ticks and 8.1 (ceiling 9) doesn't. At or
			/// past the end, it deregisters and then calls done. Done runs after removal, so it may
			/// register a new timer.
			/// </summary>
			public void HandleTick(DateTime serverUtc)
			{
				var remainingSeconds = (_end - serverUtc).TotalSeconds;

				if (_tick != null && Math.Ceiling(remainingSeconds) % _interval == 0)
				{
					try
					{
						_tick(remainingSeconds);
					}
					catch (Exception ex)
					{
						Debug.LogException(ex);
					}
				}

				if (remainingSeconds > 0)
				{
					return;
				}

				DeregisterTimer(this);

				if (_done != null)
				{
					_done();
				}
			}
		}

		public sealed class UpTimer : ITimer
		{
			public delegate void TickDelegate(double elapsedSeconds);

			private readonly DateTime _start;
			private readonly TickDelegate _tick;

			public UpTimer(DateTime start, TickDelegate tick)
			{
				// UpTimer has no other effect, so a tick callback is required.
				if (tick == null) throw new ArgumentNullException("tick");

				_start = start;
				_tick  = tick;
			}

			public void HandleTick(DateTime serverUtc)
			{
				// Negative when start lies in the future.
				var elapsedSeconds = (serverUtc - _start).TotalSeconds;
				_tick(elapsedSeconds);
			}
		}
	}
}
