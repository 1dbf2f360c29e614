// Stand-in for the Unity engine: cameras, 2D colliders, sprites, sound and UI text. Nothing is drawn
// or heard; the values are kept for the scripts and the host to read.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        // The screen is a fixed 16:10, so the aspect follows the rect.
        public float aspect => 1.6f * rect.width / rect.height;

        public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        // Orthographic: viewport 0 to 1 spans the view, z is the distance from the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(
                center.x + (position.x - 0.5f) * 2f * orthographicSize * aspect,
                center.y + (position.y - 0.5f) * 2f * orthographicSize,
                center.z + position.z);
        }
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector3 size = new Vector3(1, 1);
        public Vector3 offset;
        public bool isTrigger;

        public Bounds bounds => new Bounds(transform.position + offset, size);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        // World space: the sprite's bounds moved by the transform.
        public Bounds bounds => new Bounds(transform.position + sprite.bounds.center, sprite.bounds.size);
    }

    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float panStereo;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }
}
