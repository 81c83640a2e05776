/*
 * Selects a camera mode by writing its integer value into the cameraMode parameter of the animator
 * that drives the state-driven camera.
 */
using Cinemachine;
using UnityEngine;

namespace battle
{
	using prefabs;
	public class StatefulCameraController : MonoBehaviour
	{
		private const string CAM_MODE = "cameraMode";

		[SerializeField] private CinemachineStateDrivenCamera _cam;

		[SerializeField] private Animator _anim;

		public void SetCameraMode(CameraMode camMode)
		{
			_anim.SetInteger(CAM_MODE, (int)camMode);
		}
	}
}
