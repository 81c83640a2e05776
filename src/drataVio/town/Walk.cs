/*
 * Moves the Rigidbody at constant Speed toward each waypoint in turn, starting at curWaypoint and
 * wrapping to index 0 after the last one.
 */
using UnityEngine;

namespace drataVio.town
{
	public class Walk : MonoBehaviour
	{
		private Rigidbody _rigidBody;
		public Transform[] Waypoints;
		public float Speed;
		public int curWaypoint;
		private int _waypoint;
		private Vector3 _target;

		void Start()
		{
			_rigidBody = GetComponent<Rigidbody>();
			_waypoint = curWaypoint;
			NextWaypoint();
		}

		void NextWaypoint()
		{
			_target = Waypoints[_waypoint].position;
			Vector3 moveDirection = _target - transform.position;
			// Velocity is set once per waypoint, not steered each frame.
			_rigidBody.velocity = moveDirection.normalized * Speed;
			transform.LookAt(_target);
		}

		void Update()
		{
			// A waypoint counts as reached within 1 unit: at 0.8 units the squared distance is
			// 0.64, below 1.
			if ((_target - transform.position).sqrMagnitude < 1f)
			{
				_waypoint++;
				if (_waypoint >= Waypoints.Length)
				{
					_waypoint = 0;
				}
				NextWaypoint();
			}
		}
	}
}
