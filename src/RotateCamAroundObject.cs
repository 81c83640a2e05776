/*
 * Orbits this object around a target at a constant angular speed, facing the target once in Start
 * and then rotating every frame.
 */
using UnityEngine;

using Debug = drataVio.core.Logger;

public class RotateCamAroundObject : MonoBehaviour {

  public GameObject target;
  public float speed;
  public enum RotationDirection { LEFT, RIGHT };
  public RotationDirection direction = 0;

  private Vector3 _pivot;
  private Vector3 _direction;

	void Start () {
    _pivot = target.transform.position;
    _direction = direction == 0 ? Vector3.up : Vector3.down;
    transform.LookAt(_pivot);
  }
	
	void Update () {
    // The target's current position is read each frame, so the orbit follows a moving target, and
    // the angle is speed degrees per second because it is scaled by Time.deltaTime.
    transform.RotateAround(target.transform.position, _direction, speed * Time.deltaTime);
	}
}
