using UnityEngine;

public class TurretSpeen : MonoBehaviour
{
    public float rotationSpeed = 10f; // Speed of rotation around the z-axis

    void Update()
    {
        // Rotate around the z-axis continuously over time
        transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
    }
}
