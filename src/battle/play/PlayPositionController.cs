/*
 * A battle slot that can point to a second transform where the opposing unit stands during an
 * exchange. Editor gizmos show whether a slot has a target: a star icon without one. When the slot
 * is selected, they draw a line to the target, an opponent icon there and a camera marker inside a
 * three-unit wire sphere.
 */
namespace battle.play
{
	public class PlayPositionController : PositionController
	{
		public UnityEngine.Transform targetPosition;

		void OnDrawGizmos()
		{
			UnityEngine.Gizmos.DrawIcon(transform.position + UnityEngine.Vector3.up * 0.04f, "Battlegrounds/" + (targetPosition ? "actionPosition" : "star"));
		}


		void OnDrawGizmosSelected()
		{
			UnityEngine.Gizmos.DrawIcon(transform.position + UnityEngine.Vector3.up * 0.05f, "Battlegrounds/" + (targetPosition ? "player" : "star"));
			if (targetPosition)
			{
				UnityEngine.Vector3 direction = targetPosition.transform.position - transform.position;
				// The camera marker sits at the slot plus the slot-to-target vector turned 60
				// degrees about the vertical axis, so it is as far from the slot as the target is.
				UnityEngine.Gizmos.DrawIcon(transform.position + UnityEngine.Vector3.up * 0.05f + UnityEngine.Quaternion.Euler(0f, -60f, 0f) * direction, "Battlegrounds/camera");
				UnityEngine.Gizmos.color = new UnityEngine.Color(0, 1f, 1f, 0.3f);
				UnityEngine.Gizmos.DrawWireSphere(transform.position + UnityEngine.Vector3.up * 0.05f + UnityEngine.Quaternion.Euler(0f, -60f, 0f) * direction, 3f);

				UnityEngine.Gizmos.color = UnityEngine.Color.yellow;
				UnityEngine.Gizmos.DrawLine(transform.position + UnityEngine.Vector3.up * 0.05f, targetPosition.transform.position + UnityEngine.Vector3.up * 0.05f);

				UnityEngine.Gizmos.DrawIcon(targetPosition.transform.position + UnityEngine.Vector3.up * 0.05f, "Battlegrounds/opponent");
			}
		}

	}
}
