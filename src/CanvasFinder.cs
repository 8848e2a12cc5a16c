/*
 * Holds a single inspector-assigned canvas reference and has no behavior of its own.
 */
using UnityEngine;

/// <summary>
/// Stores the stats canvas as a gameobject field
/// so we can reference it later.
/// </summary>
public class CanvasFinder : MonoBehaviour
{
    public GameObject canvas; // public field to store the stats canvas


}
