/*
 * Spawns one of six prefabs at this object's position at a fixed interval. Update checks the clock
 * every frame, and each spawn pushes the next allowed time TimeBetweenSpawns seconds ahead.
 */
using UnityEngine;

public class HinderSpawn : MonoBehaviour
{
    public GameObject Hinder1;
    public GameObject Hinder2;
    public GameObject Hinder3;
    public GameObject Hinder4;
    public GameObject Hinder5;
    public GameObject Hinder6;
    public float TimeBetweenSpawns = 2f;

    

    private float nextSpawn;
    private int whatToSpawn;
    
    // Update is called once per frame
    void Update()
    {
        // nextSpawn starts at 0, so the first spawn happens on the first frame where Time.time is
        // above zero.
        if (Time.time > nextSpawn)
        {
            // The integer overload excludes the upper bound, so the draw gives 1 to 6 and matches
            // one case each time.
            whatToSpawn = Random.Range(1, 7);
            Debug.Log(whatToSpawn);
            switch (whatToSpawn)
            {
                case 1:
                    Instantiate(Hinder1, transform.position, Quaternion.identity);
                    break;
                case 2:
                    Instantiate(Hinder2, transform.position, Quaternion.identity);
                    break;
                case 3:
                    Instantiate(Hinder3, transform.position, Quaternion.identity);
                    break;
                case 4:
                    Instantiate(Hinder4, transform.position, Quaternion.identity);
                    break;
                case 5:
                    Instantiate(Hinder5, transform.position, Quaternion.identity);
                    break;
                case 6:
                    Instantiate(Hinder6, transform.position, Quaternion.identity);
                    break;
            }
            // Measured from the spawn frame: with a 2 s interval and a spawn at 3.01 s, the next
            // spawn comes on the first frame after 5.01 s.
            nextSpawn = Time.time + TimeBetweenSpawns;
        }

    }
}
