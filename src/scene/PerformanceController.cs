/*
 * Switches optional graphics features by device capability. Each Feature pairs a check with
 * activate and deactivate actions. Awake registers the water feature: depth water and its depth
 * camera when the device reports more than 2048 MB of system memory, otherwise static water.
 * Features are checked only once GameController.startPromise resolves. Callers can then force a
 * state with OverrideWith and return to the checked result with RevertOverride.
 */
using System;
using System.Collections.Generic;
using drataVio.core;
using UnityEngine;

namespace scene {
	public class PerformanceController : MonoBehaviour {

		[Header("Water")]
		public GameObject waterWithDepth;
		public Camera depthCamera;
		public GameObject staticWater;

		public sealed class Feature {

			private readonly FeatureType _type; 
			private readonly Func<bool> _checkFunc;
			private readonly Action _activateFunc;
			private readonly Action _deactivateFunc;
			/// <summary>
			/// Result of the last check; OverrideWith leaves it unchanged so RevertOverride can
			/// restore it.
			/// </summary>
			private bool _active;

			public Feature(FeatureType type, Func<bool> checkFunc, Action activate, Action deactivate) {
				_type = type;
				_checkFunc = checkFunc;
				_activateFunc = activate;
				_deactivateFunc = deactivate;
			}

			public void Init() {
				if (_checkFunc()) {
					_activateFunc();
					_active = true;
				} else {
					_deactivateFunc();
					_active = false;
				}
			}

			public void OverrideWith(bool on) {
				if (on) {
					_activateFunc();
				} else {
					_deactivateFunc();
				}
			}

			public void RevertOverride() {
				if (_active) {
					_activateFunc();
				} else {
					_deactivateFunc();
				}
			}

			public FeatureType GetFeatureType() {
				return _type;
			}
		}

		public enum FeatureType {
			Water
		}


		private readonly List<Feature> _featureList = new List<Feature>();
	
		public Feature GetFeature(FeatureType type) {
			foreach (var feature in _featureList) {
				if (feature.GetFeatureType() == type) {
					return feature;
				}
			}
			// Null when no feature of that type was registered.
			return null;
		}

		private void Awake() {
			_featureList.Add(new Feature(FeatureType.Water,
				() => SystemInfo.systemMemorySize > 2048,
				() => {
					staticWater.SetActive(false);
					waterWithDepth.SetActive(true);
					depthCamera.SetActive(true);
				},
				() => {
					staticWater.SetActive(true);
					waterWithDepth.SetActive(false);
					depthCamera.SetActive(false);
				}
			));

			GameController.startPromise.Then(() => {
				foreach (var feature in _featureList) {
					feature.Init();
				}
			})
			.Done();
		}

	}
}
