/*
 * Chains trigger objects that the player must touch in order, active only from level 8 on.
 * Touching an active link hides its marker, then enables the next object's marker and collider
 * and, if that object is also a link, its active flag. While active, a link also destroys Ground
 * objects that enter it. SetTrue runs at Start and on every level change to reactivate the head
 * link and switch its successor off.
 */
using UnityEngine;

public class NextCollider : MonoBehaviour
{
    public GameObject next;

    public bool isHead;

    private LevelManager levelManager;

    [HideInInspector]
    public bool isActive;
    private void Start()
    {
        SetTrue();

        levelManager = GameManager._instance.levelManager;
        // Subscribing makes the chain reset each time ChangeLevels runs.
        levelManager.OnLevelChange += SetTrue;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isActive)
        {
            if (collision.CompareTag("Player"))
            {
                transform.GetChild(0).gameObject.SetActive(false);
                isActive = false;
                next.transform.GetChild(0).gameObject.SetActive(true);
                next.GetComponent<BoxCollider2D>().enabled = true;
                // The last link may be a plain object without this component, such as the flag;
                // only a link is marked active.
                if (next.GetComponent<NextCollider>() != null)
                {
                    next.GetComponent<NextCollider>().isActive = true;
                }
                return;
            }
            if(collision.CompareTag("Ground"))
            {
                Destroy(collision.gameObject);
            }
        }
    }

    private void SetTrue()
    {
       // Below level 8 the chain is left untouched.
       if(GameManager._instance.levelManager.levelNow < 8)
            return;

        if (isHead)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            isActive = true;
        }

        // Every link, head or not, turns off its successor, so only the head starts active.
        next.transform.GetChild(0).gameObject.SetActive(false);
        next.GetComponent<BoxCollider2D>().enabled = false;
        if (next.GetComponent<NextCollider>() != null)
        {
            next.GetComponent<NextCollider>().isActive = false;
        }
        Debug.Log(next.name);
    }
}
