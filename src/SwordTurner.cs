/*
 * Turns this object smoothly toward the mouse each frame and fires the animator's Swing trigger on
 * left click.
 */
using UnityEngine;

public class SwordTurner : MonoBehaviour
{
    public float rotationSpeed = 5f;
    public Animator swordAnimator;

    void Update()
    {
        
        Vector3 direction = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position).normalized;

        // Adding 90 degrees points the object's local down axis at the cursor: a cursor straight
        // above gives 180.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 90f;

        Quaternion targetRotation = Quaternion.Euler(0f, 0f, angle);
        // Slerp covers rotationSpeed * deltaTime of the remaining angle each frame, about 8% at 5
        // and 60 fps, so the turn eases in rather than snapping.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);

        if (Input.GetMouseButtonDown(0)) // Left mouse button
        {
            swordAnimator.SetTrigger("Swing");
        }

    }

    
}
