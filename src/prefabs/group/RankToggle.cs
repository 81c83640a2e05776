/*
 * Pairs a Toggle with a rank number and exposes the toggle's on state and interactability as
 * pass-through properties.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using drataVio.models;

namespace prefabs.group
{
	public class RankToggle : MonoBehaviour {
		public Toggle toggle;
		public int rank;

		public bool isOn {
			get {
				return toggle.isOn;
			}
			set {
				toggle.isOn = value;
			}
		}

		public bool interactable {
			get {
				return toggle.interactable;
			}
			set {
				toggle.interactable = value;
			}
		}
	}
}
