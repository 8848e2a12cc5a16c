/*
 * Switches the view between the main camera and the map camera, each paired with a canvas found
 * through a CanvasFinder on that camera. Start looks up both cameras by object name and applies
 * the two public flags. The M key calls SwitchCameras while the pause menu is closed, and
 * PauseMenu uses isMainOn and SwitchCameras to return to the main view before pausing. Each switch
 * also shows the pillars' map images on the map view and hides them on the main view.
 */
using UnityEngine;

public class MapToggle : MonoBehaviour
{
    public bool mainCameraEnabled = true;
    private GameObject mainCameraCanvas;
    private Camera mainCamera;
    private GameObject alternativeCameraCanvas;
    private Camera alternativeCamera;
    public bool alternativeCameraEnabled = false;

    private void Start()
    {
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        alternativeCamera = GameObject.Find("Map").GetComponent<Camera>();
        CanvasFinder mainCanvasFinder = mainCamera.GetComponent<CanvasFinder>();
        CanvasFinder mapCanvasFinder = alternativeCamera.GetComponent<CanvasFinder>();
        mainCameraCanvas = mainCanvasFinder.canvas;
        alternativeCameraCanvas = mapCanvasFinder.canvas;
        mainCamera.enabled = mainCameraEnabled;
        mainCameraCanvas.SetActive(mainCameraEnabled);
        alternativeCamera.enabled = alternativeCameraEnabled;
        alternativeCameraCanvas.SetActive(alternativeCameraEnabled);
    }

    private void Update()
    {
        PauseMenu pauseMenu = FindObjectOfType<PauseMenu>();

        if (Input.GetKeyDown(KeyCode.M) && !pauseMenu.isPaused())
        {
            SwitchCameras();
        }
    }

    public void SwitchCameras()
    {
        Debug.Log("Switching cameras");

        // Each flag is flipped on its own rather than set from the other, so the two views stay
        // opposite only if they started opposite.
        mainCameraEnabled = !mainCameraEnabled;
        mainCamera.enabled = mainCameraEnabled;
        mainCameraCanvas.SetActive(mainCameraEnabled);

        Debug.Log("Switching cameras2");

        alternativeCameraEnabled = !alternativeCameraEnabled;
        alternativeCamera.enabled = alternativeCameraEnabled;
        alternativeCameraCanvas.SetActive(alternativeCameraEnabled);

        // Pillars are looked up on every switch, so pillars spawned later are included, and
        // ActivatePillar keeps used pillars hidden.
        PillarDisplay[] pillars = FindObjectsOfType<PillarDisplay>();
        if (alternativeCameraEnabled)
        {
            foreach (PillarDisplay pillar in pillars)
            {                
                pillar.ActivatePillar();
            }
        }
        else
        {
            foreach (PillarDisplay pillar in pillars)
            {
                pillar.DeletePillars();
            }
        }
    }

    public bool isMainOn(){
        return mainCameraEnabled;
    }
}
