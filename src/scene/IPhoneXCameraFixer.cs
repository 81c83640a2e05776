/*
 * Component that only holds a camera reference set in the inspector.
 */
namespace scene {
	using UnityEngine;
 
	public class IPhoneXCameraFixer : MonoBehaviour {
		public Camera camera;
	}
}
