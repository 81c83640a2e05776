/*
 * Component that only holds a panel transform set in the inspector.
 */
namespace scene {
	using UnityEngine;
 
	public class IPhoneXCanvasFixer : MonoBehaviour {
		public RectTransform panel;
	}
}
