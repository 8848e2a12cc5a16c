using UnityEngine;

public class PlayerInteract : MonoBehaviour
{
    public float interactRange = 2f; // Range within which the player can interact with objects

    private void Update()
    {
        // Check for interaction input
        if (Input.GetKeyDown(KeyCode.E))
        {
            TryInteract();
        }
    }

    void TryInteract()
    {
        // Collect all colliders within the interaction range
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, interactRange);

        // Iterate through all colliders found
        foreach (Collider2D collider in colliders)
        {
            // Check if the collider has the Interactable component
            Interactable interactable = collider.GetComponent<Interactable>();
            if (interactable != null)
            {
                // If yes, interact with the item
                interactable.Interact();
            }
        }
    }
}
