/*
 * Weapon trigger that fires "hit" on the animator of whatever it touches, skipping other weapons
 * and its own character, at most once every 2.7 seconds of real time.
 */
using UnityEngine;

namespace battle.visualization
{
	public class Weapon : MonoBehaviour
	{

		private const float HIT_THRESHOLD = 2.7f;

		public Animator character;

		private float _lastHit;

		void OnTriggerEnter(Collider other)
		{
			if (other.GetComponent<Weapon>() != null) return;
			// Whatever it touches must have an Animator among its parents, or SetTrigger below
			// runs on null.
			if(other.gameObject.GetComponentInParent<Animator>() == character) return;

			// Uses unscaled real time, so the cooldown ignores timeScale. With _lastHit at 0, the
			// first hit needs 2.7 seconds since startup.
			if (_lastHit < Time.realtimeSinceStartup - HIT_THRESHOLD)
			{
				other.gameObject.GetComponentInParent<Animator>().SetTrigger("hit");
				_lastHit = Time.realtimeSinceStartup;
			}
		}
	}
}
