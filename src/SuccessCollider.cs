/*
 * Trigger that reports success when the player enters, and destroys any Ground-tagged object
 * entering it.
 */
using UnityEngine;

public class SuccessCollider : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GameManager._instance.Success();
        }
        else if (collision.CompareTag("Ground"))
        {
            Destroy(collision.gameObject);
        }
    }
}
