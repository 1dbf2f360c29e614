/*
 * Drives one player's craft from the HorizontalRight and VerticalRight input axes and keeps it
 * inside its camera's view minus padding. Health counts down on contact until a GameOver scene
 * load is triggered. Start caches the LevelManager, adds two audio sources and computes the first
 * limits. Each Update moves the craft and then recomputes the limits, and LateUpdate copies health
 * into the text once every Update has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightPlayerController : MonoBehaviour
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

    private float xMin, xMax, yMin, yMax;
    private LevelManager levelManager;
    private AudioSource soundEffects1;
    private AudioSource soundEffects2;



    // Start is called before the first frame update
    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        soundEffects1 = gameObject.AddComponent<AudioSource>();
        soundEffects2 = gameObject.AddComponent<AudioSource>();
        // Limits before the first move, so the craft keeps its start position.
        cameraUpdate();
        
    }

    //Melhor que o fixedupdate, visto que o Update é complementado pelo fixedupdate, piorando a movimentação dos players
    void Update()
    {

        // Both moves clamp against the limits left by the previous cameraUpdate, so a camera that
        // moved this frame is reflected one frame later.
        Turn();
        VerticalMovement();
        cameraUpdate();
    }

    //Melhor que o fixedupdate, visto que o Update é complementado pelo fixedupdate, piorando a movimentação dos players
    private void LateUpdate()
    {
        if (healthText != null){
            healthText.text = health.ToString();
        }
        
    }

    //movimentação horizontal
    public void Turn()
    {
        
        // Not scaled by deltaTime, so the step is per frame: axis 0.5 with turnRate 10 moves 5
        // units before the clamp.
        float horizontalTranslation = Input.GetAxis("HorizontalRight") * turnRate;
       Transform myTransform = GetComponent<Transform>();
        myTransform.Translate(horizontalTranslation, 0, 0);

        Vector3 pos = transform.position;
        pos.x = Mathf.Clamp(transform.position.x, xMin, xMax);
        transform.position = pos;

    }
    
    public void VerticalMovement()
    {
       // Negative axis values use accelerationSpeed, and zero or positive ones use breakForce;
       // axis -1, speed 10 and a 0.016 s frame give -0.16 units.
       float verticalTranslationUp = Input.GetAxis("VerticalRight") * accelerationSpeed * Time.deltaTime;
       float verticalTranslationDown = Input.GetAxis("VerticalRight") * breakForce * Time.deltaTime;
        
       Transform myTransform = GetComponent<Transform>();

       if (Input.GetAxis("VerticalRight") < 0)
       {
           myTransform.Translate(0, verticalTranslationUp, 0);
       }
       else 
       {
           myTransform.Translate(0, verticalTranslationDown, 0);
       }

        // Translate moves along the craft's local axes, while this clamp works on the world
        // position.
        Vector3 pos = transform.position;
        pos.y = Mathf.Clamp(transform.position.y, yMin, yMax);
        transform.position = pos;
    }
    
    private void cameraUpdate() {
        //calculando a distância do player atéa camera( isso dittara o tamanho da tela que ele pode usar)
        float playerDistanceFromCamera = transform.position.z - Camera.main.transform.position.z;
        
        // Viewport corners (0,0) and (1,1) at the craft's depth give the world edges of this
        // camera's view, with the depth taken from the main camera's z.
        Vector3 minLimits = cam.ViewportToWorldPoint(new Vector3(0, 0, playerDistanceFromCamera));
        Vector3 maxLimits = cam.ViewportToWorldPoint(new Vector3(1, 1, playerDistanceFromCamera));

        // verticalPadding trims the x limits and horizontalPadding the y limits: view edges at x
        // -8 and 8 with padding 1 give a range of -7 to 7.
        xMin = minLimits.x + verticalPadding;
        xMax = maxLimits.x - verticalPadding;
        yMin = minLimits.y + horizontalPadding;
        yMax = maxLimits.y - horizontalPadding;

    }

    void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.gameObject.tag == "Obstacle")
        {

            // The trigger path loads GameOver at once, without touching health.
            levelManager.loadLevel("GameOver");



        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.gameObject.tag == "Obstacle")
        {
            soundEffects1.clip = soundEffectArray[0];
            soundEffects2.clip = soundEffectArray[1];
            soundEffects2.Play();

            // Each new obstacle contact plays the second clip and costs 1 health while health is
            // positive; at zero it plays the first clip and loads GameOver 1 s later, so
            // soundEffectArray needs at least two clips.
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

    private void OnCollisionStay2D(Collision2D collision)
    {
        // Runs every physics step while touching any collider, not only obstacles, so 100 health
        // lasts 100 contact steps; at zero, each further step schedules another delayed load.
        if (health > 0)
        {
            health--;

        }
        else {

            levelManager.loadLevel(1f, "GameOver");

        }

    }

}
