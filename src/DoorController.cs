/*
 * Opens and closes a room's door: a closed door has its collider and sprite on. Doors start open.
 */
using UnityEngine;

public class DoorController : MonoBehaviour
{
    private bool isOpen = true;

    void Awake()
    {
        SetDoor();
    }

    public void ToggleDoorState()
    {
        isOpen = !isOpen;
        SetDoor();
    }

    void SetDoor()
    {
        GetComponent<Collider2D>().enabled = !isOpen;
        GetComponent<SpriteRenderer>().enabled = !isOpen;
    }
}
