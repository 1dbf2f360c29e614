/*
 * Reports a game object's world-space rectangle and exposes its edges and size. It prefers bounds
 * passed to SetStaticBounds, then its BoxCollider2D, then its SpriteRenderer. Init caches the
 * components and runs in Awake, and callers can run it again after creating the object.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    private Sprite sprite;
    private SpriteRenderer spriteRenderer;
    private BoxCollider2D boxCollider2D;
    private Bounds? staticBounds = null;

    public Bounds bounds{
        get{
            if(staticBounds is Bounds){
                return staticBounds.Value;
            }

            if(boxCollider2D != null){
                // Collider and renderer bounds follow the object as it moves, while static bounds
                // stay where they were set.
                return boxCollider2D.bounds;
            } else if(sprite != null){
                // The renderer's bounds are the sprite's, placed in world space by the transform.
                return spriteRenderer.bounds;
            }

            // Reached when no static bounds were set, no collider was found and there is no
            // sprite, so every edge and size getter below throws as well.
            throw new System.Exception("No bounds object set!");
            
        }
    }

    /// <summary>
    /// Each getter recomputes bounds on every call, so the values are always current.
    /// </summary>
    public float bottom { get{ return bounds.min.y; }}
    public float top { get{ return bounds.max.y; }}
    public float left { get{ return bounds.min.x; }}
    public float right { get{ return bounds.max.x; }}

    public float height { get{ return bounds.size.y; }}
    public float width { get{ return bounds.size.x; }}

    private void Awake() {
        Init();    
    }

    public void Init()
    {
        boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
        SpriteRenderer spriteRender= gameObject.GetComponent<SpriteRenderer>();

        if (spriteRender != null){
            sprite = spriteRender.sprite;
            spriteRenderer = spriteRender;

        }
        
    }

    public void SetStaticBounds(Bounds b){
        staticBounds = b;
    }

    
}
