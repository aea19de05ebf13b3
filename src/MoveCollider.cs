/*
 * Moves an obstacle along a looping list of waypoints while build mode is off. Each physics step
 * it moves toward the current target at one unit per second and records the squared distance. When
 * that distance stops shrinking, the target has been passed, so NextTarget picks the next
 * waypoint, wrapping to the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveCollider : MonoBehaviour
{
    public List<Vector3> targetsPos = new List<Vector3>();

    private Vector3 direction;

    private float oldDis = 1000;

    private Player player;

    [SerializeField]
    private int count;
    private void Start()
    {
        player = FindObjectOfType<Player>();

        if (targetsPos != null)
        {
            direction = (targetsPos[0] - transform.position).normalized;
            count = 0;
        }
        else
        {
            direction = Vector3.zero;
            count = -1;
        }
    }

    private void FixedUpdate()
    {
        //移动
        
            if (!player.isCreAndDes)
            {
                transform.position += direction * Time.deltaTime;
                float dis = (transform.position - targetsPos[count]).sqrMagnitude;

                if (count >= 0 && dis >= oldDis)
                {
                    NextTarget();
                    return;
                }

                oldDis = dis;
            }
    }

    private void NextTarget()
    {
        if (count < targetsPos.Count - 1)
        {
            count++;
        }
        else
        {
            count = 0;
        }

        direction = (targetsPos[count] - transform.position).normalized;
        // A large value means the first comparison after a turn cannot trigger another switch.
        oldDis = 1000;
    }
}
