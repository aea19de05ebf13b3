/*
 * Animates the ball's face. It counter-rotates each frame to stay upright on the rolling parent,
 * and it loops a blink every 2 to 3 seconds through Invoke calls between Blink and Back. Hit and
 * Vectory each set an animator flag and clear it after 0.25 seconds.
 */
using UnityEngine;

public class PlayerFace : MonoBehaviour
{
    Animator animator;

    Transform player;

    private void Start()
    {
        animator = GetComponent<Animator>();
        Back();
        player = transform.parent;
    }

    private void Update()
    {
        transform.localEulerAngles = -player.rotation.eulerAngles;
    }

    private void Blink()
    {
        animator.SetBool("Blink", true);

        Invoke("Back", 1);
    }

    private void Back()
    {
        animator.SetBool("Blink", false);

        Invoke("Blink", Random.Range(2f, 3f));
    }

    public void Hit()
    {
        animator.SetBool("Hit", true);
        Invoke("HitBack", 0.25f);
    }

    private void HitBack()
    {
        animator.SetBool("Hit", false);
    }

    public void Vectory()
    {
        animator.SetBool("Blink", false);

        animator.SetBool("Vectory", true);
        Invoke("VectoryBack", 0.25f);
    }

    private void VectoryBack()
    {
        animator.SetBool("Vectory", false);
    }
}
