/*
 * Spins an obstacle one degree per physics step while build mode is off: counterclockwise when
 * isPositive is set, otherwise clockwise. With isRandom set, RandomDir picks a new direction once
 * a second, with even odds.
 */
using UnityEngine;

public class RotateCollider : MonoBehaviour
{
    private Player player;
    [SerializeField]
    private bool isPositive;

    [SerializeField]
    private bool isRandom;

    private void Start()
    {
        player = FindObjectOfType<Player>();

        if (isRandom)
        {
            InvokeRepeating("RandomDir", 1, 1);
        }
    }
    private void FixedUpdate()
    {
        //移动
        if (!player.isCreAndDes)
        {
            if (isPositive)
            {
                transform.Rotate(new Vector3(0, 0, 1));
            }
            else
            {
                transform.Rotate(new Vector3(0, 0, -1));
            }
        }
    }
    private void RandomDir()
    {
        isPositive = Random.Range(0, 2) == 1;
    }
}
