/*
 * Moves every registered object down at a constant speed each physics step and destroys it once
 * its y falls below -20.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovableItemContainer : MonoBehaviour
{
    List<GameObject> items = new List<GameObject>();
    public float obstacleVelocity = 10;
    private float minY = -20f;

    private void FixedUpdate() {
        MoveAllItems();
    }

    public void Add(GameObject item){
        items.Add(item);
    }

    void MoveAllItems(){

        // Walks backwards so that removing the current item leaves the indices still to visit
        // unchanged.
        for(int i = items.Count - 1; i >= 0; i--){
            GameObject item = items[i];
            Move(item);
            if(IsOutOfBounds(item)){
                items.Remove(item);
                Destroy(item);
            }
        }

    }

    bool IsOutOfBounds(GameObject item){

        return item.transform.position.y < minY;
    }

    void Move(GameObject item){
        Vector3 pos = item.transform.position;
        // Inside FixedUpdate, deltaTime is the fixed step, so at 0.02 s and speed 10 each item
        // drops 0.2 units per step.
        pos += (Vector3.down*obstacleVelocity)*Time.deltaTime;
        item.transform.position = pos;
    }
}
