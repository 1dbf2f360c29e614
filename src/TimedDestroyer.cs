using UnityEngine;

/// <summary>
/// Destroys its object a set time after Start; a value of zero destroys it at the end of the frame.
/// </summary>
public class TimedDestroyer : MonoBehaviour
{

    public float TimeInSeconds;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, TimeInSeconds);
    }
}
