/*
 * Spins the object about its z axis at rotateSpeed degrees per second and bobs it along local z on
 * a sine wave, pinning local x and y to zero.
 */
using UnityEngine;

public class RotateTarnsform : MonoBehaviour
{
    public float rotateSpeed = 100.0f;
    public float upAndDownSpeed = 1.0f;
    public float upAndDownAmplitude = 0.1f;

    void Update()
	{
        transform.Rotate(0, 0,  Time.deltaTime * rotateSpeed);
        transform.localPosition = new Vector3(0, 0, (Mathf.Sin(Time.time * upAndDownSpeed) * upAndDownAmplitude));
	}
}
