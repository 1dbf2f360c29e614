/*
 * Keeps randomly chosen background prefabs falling through this object's Box. Each physics step
 * moves every active piece down. A piece whose top passes the container's bottom is replaced by a
 * new random piece placed at the container's height, and is then destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (Box))]
public class BackgroundLooper : MonoBehaviour
{

    public float startY;
    public List<GameObject> backgrounds;

    private List<Box> activeBackgrounds;

    private Box container;
    
    public float velocity = 0.1f;
    private float yLimit = -10f;


    private void Awake() {
        container = GetComponent<Box>();
        activeBackgrounds = new List<Box>();
    }

    // Start is called before the first frame update
    void Start()
    {
        MakeNewObject();
        
    }

    void FixedUpdate()
    {
        // Iterating backwards lets RemoveAt drop the current piece safely, and the piece
        // MakeNewObject appends lands beyond this index, so it is not moved in this step.
        for(int i = activeBackgrounds.Count - 1; i >= 0; i--){
            Box background = activeBackgrounds[i];
            // Not scaled by time, so the speed is velocity units per physics step.
            background.transform.position += Vector3.down * velocity;

            if (background.top < container.bottom){
                activeBackgrounds.RemoveAt(i);
                MakeNewObject();
                Destroy(background.gameObject);
            }           

        }
        
    }

    void MakeNewObject(float offset = 0){
        if(backgrounds.Count == 0)
        {
            Debug.Log("No backgrounds set!");
            return;
        }

        int index = Random.Range(0, backgrounds.Count);
        GameObject prefab = backgrounds[index];
        GameObject instance = Instantiate(prefab) ;
        Box background = instance.GetComponent<Box>();
        background.Init();
        // The new piece gets x = 0 and y = container height minus offset; for example, height 10
        // with the default offset gives y = 10. Every prefab must carry a Box for Init to be
        // reached.
        background.transform.position = new Vector3(0, container.height - offset);
        activeBackgrounds.Add(background);
    }
}
