/*
 * Sits on a pillar's image on the map. Clicking it moves the player to the pillar if the pillar is
 * unused, marks it used and switches back to the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapImageHandle : MonoBehaviour
{
    private PillarDisplay pillar; // the pillar this image stands for

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(TeleportToPillar);
    }

    public void SetPillarReference(PillarDisplay pillarDisplay)
    {
        pillar = pillarDisplay;
    }

    public void TeleportToPillar()
    {
        if (pillar.CheckUse())
        {
            return;
        }
        PlayerTeleport player = FindObjectOfType<PlayerTeleport>();
        player.SetTargetPosition(pillar.transform.position);
        player.Teleport();
        pillar.SetUsed();
        FindObjectOfType<MapToggle>().SwitchCameras();
    }
}
