/*
 * Keeps a bomb in the scene: each frame, if no object tagged Bomb exists, it spawns bomb prefabs
 * at randomly chosen spawn points.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombManager : MonoBehaviour
{
    [SerializeField] private GameObject[] bomb;
    [SerializeField] private List<Transform> spawnpoints;

    private void Start()
    {
        spawnpoints = new List<Transform>(spawnpoints);
    }

    void Update()
    {
        // The search runs again on each pass. If a spawned prefab is tagged Bomb, the next pass
        // finds it and stops; otherwise every prefab in the array spawns.
        for (int i = 0; i < bomb.Length; i++)
        {
            GameObject instance = GameObject.FindWithTag("Bomb");
            if (instance != null)
            {
                break;
            }
            else
            {
                int spawnIndex = Random.Range(0, spawnpoints.Count);
                Instantiate(bomb[i], spawnpoints[spawnIndex].transform.position, Quaternion.identity);
            }
        }
    }
}
