/*
 * Button handler that plays one randomly chosen sound, then asks the GameController's FruitSpawner
 * to spawn toSpawn spawnCount times; spawns past the spawner's cap are silently skipped.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonSpawnFruit : MonoBehaviour
{
    public GameObject toSpawn;
    public int spawnCount = 1;
    public AudioSource[] audioSources;

    public void Spawn()
    {
        FruitSpawner f = GameObject.FindWithTag("GameController").GetComponent<FruitSpawner>();
        if (f)
        {
            if (audioSources.Length > 0)
            {
                audioSources[Random.Range(0, audioSources.Length)].Play();
            }

            for (int i = 0; i < spawnCount; i++)
            {
                f.Spawn(toSpawn);
            }
        }
    }
}
