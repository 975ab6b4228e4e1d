/*
 * Keeps a row of ground tiles laid end to end ahead of the player, adding one at the far end and
 * destroying the oldest as the player advances. activeGrounds is ordered oldest first, and zSpawn
 * is where the next tile goes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundManager : MonoBehaviour
{ 
    public GameObject[] groundPrefabs;    
    public List<GameObject> activeGrounds = new List<GameObject>();    
    public float zSpawn = 0;
    public float groundLength = 30f;
    public int numberOfGrounds = 5;   
    public Transform playerTransform;  

    void Start()
    {
        for (int i = 0; i < numberOfGrounds; i++)
        {
            if (i == 0)
            {
                SpawnGround(0); 
            }
            else
            {
                SpawnGround(Random.RandomRange(0, groundPrefabs.Length));
            } 
        }
    }

    void Update()
    {
        // With 5 tiles of length 30, Start lays them at 0 to 120 and leaves zSpawn at 150, so the
        // test reads playerZ - 35 > 0. Past z 35 a tile is added at 150 and the one at 0 is
        // removed; the next swap comes past 65.
        if(playerTransform.position.z-35 > (zSpawn - (numberOfGrounds * groundLength)))
        {
            SpawnGround(Random.Range(0, groundPrefabs.Length));
            DeleteGround();
        }
    }

    public void SpawnGround(int groundIndex)
    {
        GameObject nextGround = Instantiate(groundPrefabs[groundIndex], transform.forward * zSpawn, transform.rotation);
        activeGrounds.Add(nextGround);
        zSpawn += groundLength;
    }

    private void DeleteGround()
    {
        Destroy(activeGrounds[0]);
        activeGrounds.RemoveAt(0);
    }

    public void ClearObstaclesAhead(float clearDistance)
    {        
        float currentZ = playerTransform.position.z;  
        float maxZ = currentZ + clearDistance;  
       
        for (int i = activeGrounds.Count - 1; i >= 0; i--)
        {
            GameObject ground = activeGrounds[i];
            // Tiles are judged by their origin: with the player at 100 and a distance of 30, only
            // a tile at 120 qualifies, not those at 90 or 150.
            float groundZ = ground.transform.position.z;           
            // Only process grounds ahead of the player and within clearDistance
            if (groundZ > currentZ && groundZ < maxZ)
            {
                ClearObstaclesOnGround(ground);
            }
        }
    }

    private void ClearObstaclesOnGround(GameObject ground)
    {
        // Destroy takes effect after the frame, so childCount and the indices stay fixed during
        // the loop.
        for (int j = 0; j < ground.transform.childCount; j++)
        {
            Transform child = ground.transform.GetChild(j);
            if (child.CompareTag("Obstacle"))
            {
                Destroy(child.gameObject);
            }
        }
    }
}
