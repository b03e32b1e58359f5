/*
 * Counts rbLastTime down by frame time, then removes the Rigidbody; after that, Update returns at
 * once.
 */
using UnityEngine;

public class IgnoreRb : MonoBehaviour
{
    public float rbLastTime;

    void Update()
    {
        if (!GetComponent<Rigidbody>())
            return;

        if (rbLastTime <= 0)
        {
            Destroy(GetComponent<Rigidbody>());
        }
        else
        {
            rbLastTime -= Time.deltaTime;
        }
    }
}
