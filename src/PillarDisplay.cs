using UnityEngine;
using UnityEngine.UI;

public class PillarDisplay : MonoBehaviour
{
    public Image mapImagePrefab;
    private Canvas mapCanvas;
    public GameObject ObjSprite;
    public Sprite ActivePillar;
    public Sprite DedPillar;
    private bool isUsed = false;
    private Image mapImage; // Store the instantiated map image instance
    
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        CanvasFinder mapCanvasFinder = GameObject.Find("Map").GetComponent<Camera>().GetComponent<CanvasFinder>();
        mapCanvas = mapCanvasFinder.canvas.GetComponent<Canvas>();
        DisplayMapImage();
        DeletePillars();
        
    }

    public void DisplayMapImage()
    {
        // Spawn the map image at the pillar's location
        if (!isUsed){
            if (mapImagePrefab != null && mapCanvas != null)
            {

                mapImage = Instantiate(mapImagePrefab, mapCanvas.transform);
                mapImage.transform.position = gameObject.transform.position;
                MapImageHandle mapImageHandle = mapImage.GetComponent<MapImageHandle>();
                if (mapImageHandle != null)
                {
                    mapImageHandle.SetPillarReference(this); // Set a reference to this PillarDisplay instance for later use
                }
            }
            else
            {
                Debug.LogError("Map image or canvas not assigned to the PillarScript!");
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(isUsed){
            ObjSprite.GetComponent<SpriteRenderer>().sprite = DedPillar;
            
        } else {
            ObjSprite.GetComponent<SpriteRenderer>().sprite = ActivePillar;
        }
    }

    public void DeletePillars()
    {
        mapImage.gameObject.SetActive(false);
    }

    public void ActivatePillar(){ //activates pillar image if it isnt used
        if(!isUsed){
            mapImage.gameObject.SetActive(true);
        }
    }

    public void SetUsed(){
        isUsed = true;
    }

    public bool CheckUse(){
        return isUsed;
    }

}
