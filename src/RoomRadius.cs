/*
 * Exposes a radius value set in the Inspector through a getter.
 */
using UnityEngine;

public class RoomRadius : MonoBehaviour
{
    public float RoomRadiusNumber;

    public float GetRoomRadius()
    {
        return RoomRadiusNumber;
    }
}
