/*
 * Abstract town camera controller; its SetState only calls the base implementation.
 */
namespace scene {
	public abstract class ATownCameraController : ACameraController {

		public override void SetState(CameraState state) {
			base.SetState(state);
		}

	}
}
