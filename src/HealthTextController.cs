using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Holds references to both health labels; it updates nothing itself.
/// </summary>
public class HealthTextController : MonoBehaviour
{
    public Text rightText;
    public Text leftText;

    // Start is called before the first frame update
    void Start()
    {
        
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
