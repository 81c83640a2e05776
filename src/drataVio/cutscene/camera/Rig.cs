/*
 * Plays the camera path: each child of steps is one step and the steps run one after another,
 * while within a step all AAction components on that child run together, the step ending when all
 * of them resolve.
 */
using System;
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace drataVio.cutscene.camera
{
	[RequireComponent(typeof (Camera))]
	[RequireComponent(typeof (DepthOfField))]
	[RequireComponent(typeof (VignetteAndChromaticAberration))]
	public class Rig : MonoBehaviour
	{
		public GameObject steps;

		private List<Func<IPromise>> _actions;

		private List<Func<IPromise>> PrepareActions(ACutscene parent)
		{
			_actions = new List<Func<IPromise>>();
			foreach (Transform step in steps.transform)
			{
				_actions.Add(PrepareStep(parent, step));
			}

			return _actions;
		}

		private Func<IPromise> PrepareStep(ACutscene parent, Transform step)
		{
			// Deferred so a step's actions start, and capture their camera start values, only when
			// Promise.Sequence reaches that step.
			return () =>
			{
				var list = new List<IPromise>();
				foreach (var action in step.GetComponents<AAction>())
				{
					list.Add(action.Prepare(parent, GetComponent<Camera>()));
				}

				return Promise.All(list);
			};
		}

		public IPromise StartFlight(ACutscene parent)
		{
			// Switched on at the start; a Vignette step can turn it off again.
			GetComponent<VignetteAndChromaticAberration>().enabled = true;

			return Promise.Sequence(PrepareActions(parent));
		}
	}
}
