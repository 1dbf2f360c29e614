/*
 * Scrolls a sprite down through an orthographic camera's view and loops it by snapping it back to
 * a start position whenever its centre passes the view's bottom edge. Awake computes the view
 * rectangle and the start position once, and Update then moves and wraps the sprite every frame.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider2D))]
public class Background : MonoBehaviour
{
    public bool centerToCamera;
    public Camera cam;

    [Range(0, 250)]
    public float velocity = 100;

    private Bounds playBounds;
    private BoxCollider2D container;

    private Vector3 initialPos;

    void Awake()
    {
        var camHeight = cam.orthographicSize * 2f;
        var camWidth = camHeight * cam.aspect;
        playBounds = new Bounds(cam.transform.position, new Vector3(camWidth, camHeight));
        container = GetComponent<BoxCollider2D>();

        initialPos = 
            centerToCamera ? 
            playBounds.center + (Vector3.forward * 10) 
            : transform.position;
        
        // Raises the start by the difference of the two half-heights; with a collider centred on
        // the object and centerToCamera set, the sprite's bottom meets the view's bottom.
        initialPos += Vector3.up * (container.bounds.extents.y - playBounds.extents.y);

        transform.position = initialPos;
        

    }

    // Update is called once per frame
    void Update()
    {
        transform.position += (Vector3.down*velocity) * Time.deltaTime;

        float dif = transform.position.y - playBounds.min.y;

        if(dif < 0){
            // Carries the overshoot into the reset: with the view bottom at -5 and y at -5.3, dif
            // is -0.3 and the sprite restarts 0.3 below initialPos.
            transform.position = initialPos + Vector3.up * dif;
        }
        
    }
}
