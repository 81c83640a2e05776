/*
 * Base component for a cutscene: subclasses implement Play, and the running flag kept here is what
 * the timed actions poll to decide whether to continue or end early.
 */
using drataVio.cutscene.audio;
using drataVio.cutscene.camera;
using UnityEngine;

namespace drataVio.cutscene
{
	public abstract class ACutscene : MonoBehaviour
	{
		public bool isSkippable;
		public bool useEffectsUnderIOS;

		public Rig rig;

		protected bool _isRunning;
		protected float _elapsedTime;

		#region Accessors

		public bool isRunning
		{
			get { return _isRunning; }

			set { }
		}

		#endregion Accessors

		#region MonoBehaviour

		private void Update()
		{
			// Escape only clears the flag; each action notices on its next poll and ends its wait.
			if (isSkippable && Input.GetKeyDown(KeyCode.Escape))
			{
				_isRunning = false;
			}
		}

		#endregion MonoBehaviour

		public virtual void Stop()
		{
			_isRunning = false;
			gameObject.SetActive(false);
		}

		/// <summary>
		///     Plays this cutscene.
		/// </summary>
		public abstract void Play();
	}
}
