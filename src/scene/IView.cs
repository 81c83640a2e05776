/*
 * A scene view that can be initialized, switched on or off, and exposes its camera controller.
 */
using UnityEngine;

namespace scene {
    public interface IView {
    	void Init();

    	ACameraController GetCamera();

    	bool IsActive();
    	void SetActive(bool active);
    }
}
