using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns obstacles at random physics steps, in points taken from queued patterns.
/// </summary>
public class Spawner : MonoBehaviour
{
    /// <summary>
    /// The chance per step is 1 - threshold: at 0.99 and a 0.02 second step, about 0.5 spawns per
    /// second.
    /// </summary>
    [Range(0.8f, 1f)]
    public float spawnThreshold = 0.99f;

    public List<GameObject> templates;
    
    /// <summary>
    /// Holds the positions still to spawn from the current pattern.
    /// </summary>
    Queue<Vector3> queue = new Queue<Vector3>();

    //No cartesiano da spawner, ele é 0 e -5 e +5, que completa nossos três rios
    public List<Vector3> spawnPoints;

    public bool usePatternsRight;

    private List<List<int>> patternsLeft = new List<List<int>>()
    {
       new List<int>(){0, 1, 2, 3, 4, 5, 6},
    };

    private List<List<int>> patternsRight = new List<List<int>>()
    {
      new List<int>(){6, 5, 4, 3, 2, 1, 0}
    };

    private List<List<int>> patterns;
    private Vector3 spawnPointOffset;

    public MovableItemContainer itemContainer;
    public Camera cam;

    void Awake()
    {
        //escolhe o array para pegar os valores de ordem dos spawnpoints no inspector
        patterns = 
            usePatternsRight ? 
            patternsRight 
            : patternsLeft;
        // A missing camera leaves the offset at zero, so spawn points are world coordinates.
        spawnPointOffset = cam ?
            cam.transform.position
            : Vector3.zero;
    }

    void FixedUpdate()
    {
        //valor aleatorio entre 0 a 1, o threshold é o valor gráfico(tipo uma stick do play station) do player, ficou bom com 0.995
        if (Random.value > spawnThreshold)
        {
            SpawnNextFromQueue();
        }
    }

     //traz os templates e instancia ele no spawnpoint recebendo a ordem da queue
    GameObject GetRandomTemplate(){
        int index = Random.Range(0, templates.Count);

        return templates[index];
    }

    void SpawnNextFromQueue(){
        // Refills only when empty, so a whole pattern is used before a new one is chosen.
        if(queue.Count == 0){
            AddPatternToQueue();
        }

        // No index of the pattern names a spawn point, so there is nothing to spawn.
        if(queue.Count == 0){
            return;
        }

        //tira da fila o próximo padrão, para manter o loop do array
        Vector3 pos = queue.Dequeue();

        //Instanciando com os valores de position zerados todos os templates salvos no array
        GameObject instance = Instantiate(GetRandomTemplate(), itemContainer.transform);
        // The z from the queue is replaced by 50 before adding the camera offset.
        instance.transform.position = new Vector3(pos.x, pos.y, 50) + spawnPointOffset;
        itemContainer.Add(instance);

    }

    //Trás um valor aleatorio de cada ordem diferente e coloca na fila para serem instanciados na ordem setada
    void AddPatternToQueue(){
        // Picks a whole pattern at random; each list holds indices into spawnPoints.
        int index = Random.Range(0, patterns.Count);
        List<int> pattern = patterns[index];
        float zPos = 5f;

        foreach(int point in pattern){

            // An index past the end of spawnPoints is skipped, so short lists make shorter
            // patterns.
            if(spawnPoints.Count == 0 || spawnPoints.Count - 1 < point){
                Debug.LogWarning("spawn point not specified!");
                continue;
            }

            Vector3 pos = spawnPoints[point];
            pos.z = zPos;

            queue.Enqueue(pos);
        }
    }
}
