/*
 * Moves its object to a stored target. Teleport then resets the target to the origin, so a second
 * call without SetTargetPosition moves it to (0, 0, 0).
 */
using UnityEngine;

public class PlayerTeleport : MonoBehaviour
{
    private Vector3 targetPosition;

    public void SetTargetPosition(Vector3 position)
    {
        targetPosition = position;
    }

    public void Teleport()
    {

        if (this != null)
        {
            transform.position = targetPosition;
        }
        else
        {
            Debug.LogError("Player not found!");
        }

        targetPosition = Vector3.zero;
    }

}
