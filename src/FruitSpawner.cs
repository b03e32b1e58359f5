/*
 * Spawns fruit at random points around the world origin, limits how many are spawned between
 * resets, and rotates a camera rig. Spawn creates two transEntity instances on demand:
 * currentEntity parents the fruit and currentSpawnEntity is a reused marker for picking positions.
 * ResetFruit destroys the parent and zeroes the count, so the next Spawn builds a new parent.
 */
using UnityEngine;

public class FruitSpawner : MonoBehaviour
{
    public GameObject transEntity;
    public int maxFruitCount;
    public Vector2 spawnRadius;
    public Vector2 spawnHeight;

    [HideInInspector]
    public GameObject currentEntity;
    [HideInInspector]
    public GameObject currentSpawnEntity;

    public GameObject cameraStick;
    public float cameraRotSpeed;
    private int fruitSum;

    public void Spawn(GameObject toSpawn)
    {
        // Both holders are created before the cap check, so they exist even when a call spawns
        // nothing.
        if (!currentEntity)
        {
            currentEntity = Instantiate(transEntity, transform.position, transform.rotation);
        }
        if (!currentSpawnEntity)
        {
            currentSpawnEntity = Instantiate(transEntity, transform.position, transform.rotation);
        }

        // The check comes before the increment, so at most maxFruitCount fruit are allowed; with a
        // cap of 3, spawns 1 to 3 succeed.
        if (fruitSum >= maxFruitCount)
            return;

        fruitSum++;
        // The marker is placed at an absolute height on the world Y axis, given a whole-degree yaw
        // from 0 to 359, and then pushed along its facing. For example, height 2, yaw 90 and
        // radius 3 give (3, 2, 0).
        currentSpawnEntity.transform.position = Vector3.up * Random.Range(spawnHeight.x, spawnHeight.y);
        currentSpawnEntity.transform.rotation = Quaternion.Euler(Vector3.up * Random.Range(0, 360));
        currentSpawnEntity.transform.position += currentSpawnEntity.transform.forward * Random.Range(spawnRadius.x, spawnRadius.y);

        Instantiate(toSpawn, currentSpawnEntity.transform.position, Quaternion.Euler(new Vector3(
                Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)))).transform.SetParent(currentEntity.transform);
    }

    private void Update()
    {
        // Called with isPressed as false, so only the arrow keys rotate the camera here.
        RotateCamera(false);
    }
    public void ResetFruit()
    {
        if (currentEntity)
        {
            Destroy(currentEntity);
        }
        fruitSum = 0;
    }

    /// <summary>
    /// Up wins when both directions apply. The rig turns about its own X axis at cameraRotSpeed
    /// degrees per second, since the step is scaled by frame time.
    /// </summary>
    public void RotateCamera(bool isPressed, bool isUp = false)
    {
        if (Input.GetKey(KeyCode.UpArrow) || (isPressed && isUp))
        {
            cameraStick.transform.Rotate(Vector3.right * cameraRotSpeed * Time.deltaTime);
        }
        else if (Input.GetKey(KeyCode.DownArrow) || (isPressed && !isUp))
        {
            cameraStick.transform.Rotate(Vector3.left * cameraRotSpeed * Time.deltaTime);
        }
    }
}
