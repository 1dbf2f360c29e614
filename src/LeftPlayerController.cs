using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the left craft inside its camera's view and tracks health, with a loss on obstacle
/// contact.
/// </summary>
public class LeftPlayerController : MonoBehaviour
{
    public Camera cam;
    public AudioClip[] soundEffectArray;
    public Text healthText;
    public float turnRate = 10.0f;
    public float accelerationSpeed = 10.0f;
    public float breakForce = 10.0f;
    
    public float verticalPadding = 1f;
    public float horizontalPadding = 2f;

    public float health = 100f;

    public ScoreController ScoreController { get; private set; }

    private float xMin, xMax, yMin, yMax;
    private LevelManager levelManager;
    private AudioSource soundEffects1;
    private AudioSource soundEffects2;
    private AudioSource soundEffects3;



    // Start is called before the first frame update
    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        soundEffects1 = gameObject.AddComponent<AudioSource>();
        soundEffects2 = gameObject.AddComponent<AudioSource>();
        soundEffects3 = gameObject.AddComponent<AudioSource>();
        // Needs at least three clips: 0 plays at death, 1 on each hit, and 2 once at start.
        soundEffects3.clip = soundEffectArray[2];
        soundEffects3.Play();
        // Limits before the first move, so the craft keeps its start position.
        cameraUpdate();

        
    }

    //Melhor que o fixedupdate, visto que o Update é complementado pelo fixedupdate, piorando a movimentação dos players
    private void LateUpdate()
    {

        // Movement clamps against limits from the previous frame, because cameraUpdate runs after
        // it; on the first frame they are those that Start computed.
        Turn();
        VerticalMovement();        
        cameraUpdate();

        if (healthText != null)
        {
            healthText.text = health.ToString();
        }
      
    }

    //movimentação horizontal
    public void Turn()
    {
        
        // Not scaled by deltaTime, so speed is per frame and depends on the frame rate.
        float horizontalTranslation = Input.GetAxis("HorizontalLeft") * turnRate;
       Transform myTransform = GetComponent<Transform>();
        myTransform.Translate(horizontalTranslation, 0, 0);

        Vector3 pos = transform.position;
        pos.x = Mathf.Clamp(transform.position.x, xMin, xMax);
        transform.position = pos;
        

    }
    
    //movimentação vertical
    public void VerticalMovement()
    {
       float verticalTranslationUp = Input.GetAxis("VerticalLeft") * accelerationSpeed;
       float verticalTranslationDown = Input.GetAxis("VerticalLeft") * breakForce;
        
       Transform myTransform = GetComponent<Transform>();

       // Negative input moves by accelerationSpeed and positive input by breakForce, so each
       // direction can run at its own speed.
       if (Input.GetAxis("VerticalLeft") < 0)
       {
           myTransform.Translate(0, verticalTranslationUp, 0);
       }
       else 
       {
           myTransform.Translate(0, verticalTranslationDown, 0);
       }

        Vector3 pos = transform.position;
        pos.y = Mathf.Clamp(transform.position.y, yMin, yMax);
        transform.position = pos;
    }
    
    private void cameraUpdate() {
        //calculando a distância do player atéa camera( isso dittara o tamanho da tela que ele pode usar)
        float playerDistanceFromCamera = transform.position.z - Camera.main.transform.position.z;
        
        Vector3 minLimits = cam.ViewportToWorldPoint(new Vector3(0, 0, playerDistanceFromCamera));
        Vector3 maxLimits = cam.ViewportToWorldPoint(new Vector3(1, 1, playerDistanceFromCamera));

        // verticalPadding insets x and horizontalPadding insets y, despite the names.
        xMin = minLimits.x + verticalPadding;
        xMax = maxLimits.x - verticalPadding;
        yMin = minLimits.y + horizontalPadding;
        yMax = maxLimits.y - horizontalPadding;

    }

    void OnTriggerEnter2D(Collider2D collision)
    {

        // A trigger tagged Obstacle ends the game at once and skips health.
        if (collision.gameObject.tag == "Obstacle")
        {
            levelManager.loadLevel("GameOver");

        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        // Each new hit costs one point; only at zero or less does the death clip play and GameOver
        // load after one second.
        if (collision.gameObject.tag == "Obstacle")
        {
            soundEffects1.clip = soundEffectArray[0];
            soundEffects2.clip = soundEffectArray[1];
            soundEffects2.Play();

            if (health > 0)
            {
                health--;

            }
            else {
                soundEffects1.Play();
                levelManager.loadLevel(1f, "GameOver");

            }

        }
    }

    /// <summary>
    /// Any lasting contact, whatever its tag, drains one point per physics step. At zero, every
    /// further step starts another delayed load.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        
        
        if(health > 0)
        {
            health--;

        }
        else {
            
            levelManager.loadLevel(1f, "GameOver");

        }

    }

    

}
