/*
 * Destroys any game object that collides with this one's collider.
 */
using UnityEngine;

public class DestroyerBorder : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        Destroy(collision.gameObject);
    }
}
