/*
 * Destroys whatever enters this trigger, with no check on type or tag.
 */
using UnityEngine;

public class DestroyAnyObject : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(other.gameObject);
    }

}
