/*
 * Block placed in build mode. While isCreat is set, the player ball destroys it on contact; Change
 * clears that flag and recolors the block, so the block stays.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
   public bool isCreat = true;

    public Color color;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.CompareTag("Player") && isCreat)
        {
            Destroy(gameObject);
        }
    }

    public void Change()
    {
        isCreat = false;
        GetComponent<SpriteRenderer>().color = color;
    }
}
