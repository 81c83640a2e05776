/*
 * While enabled, moves townBase to this object's position and shows it; when disabled, hides it
 * and puts it back where it was.
 */
using UnityEngine;

namespace drataVio.town
{
	public class TownBaseController : MonoBehaviour
	{
		public GameObject townBase;

		private Vector3 _startingPos;
		
		private void OnEnable()
		{
			_startingPos = townBase.transform.position;
			townBase.transform.position = transform.position;
			townBase.SetActive(true);
		}

		private void OnDisable()
		{
			townBase.SetActive(false);
			townBase.transform.position = _startingPos;
		}
	}
}
