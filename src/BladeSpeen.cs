/*
 * Spins its object about its own center at rotationSpeed degrees per second, but only after
 * StartRotating has enabled the component.
 */
using UnityEngine;

public class BladeSpeen : MonoBehaviour
{
    public float rotationSpeed = 180f; // Degrees per second

    void Update()
    {
        // Rotate the blade around its own center
        transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
    }

    public void StartRotating()
    {
        enabled = true; // Enable the script
    }
}
