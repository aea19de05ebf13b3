/*
 * Trigger that fails the level when the player enters, and destroys any Ground-tagged object
 * entering it.
 */
using UnityEngine;

public class FailCollider : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GameManager._instance.Fail();
        }
        else if(collision.CompareTag("Ground")) 
        {
            Destroy(collision.gameObject);
        }
    }
}
