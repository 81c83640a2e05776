/*
 * Moves its object forward along its own local axis at 0.3 units per second, and destroys it 75
 * seconds after Start.
 */
using UnityEngine;

public class ghost_move : MonoBehaviour
{
    private float ghostSpeed = 0.3f;
    private float destroyDelay = 75;

    private void Start()
    {
        Destroy(gameObject, destroyDelay);
    }
    private void Update()
    {
        transform.Translate(Vector3.forward * ghostSpeed * Time.deltaTime);
    }
}
