/*
 * Controls the player ball and build mode. With build mode off, a touch launches the ball toward
 * the touched point, but only while the ball overlaps something on layerMask. With build mode on,
 * the body is static, and a touch places a Ground piece under walls or removes one still in
 * creation state. Click toggles the modes: Close stores the velocity and freezes the body, while
 * Open restores it and fixes every placed piece through Ground.Change. Short Invoke timers block
 * repeated launches and edits.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Player : MonoBehaviour
{
    private Rigidbody2D rb;

    /// <summary>
    /// Velocity saved by Close and restored by Open, so the ball resumes its motion after building.
    /// </summary>
    private Vector3 velocity;

    /// <summary>
    /// True while build mode is on; MoveCollider and RotateCollider stop moving while it is set.
    /// </summary>
    public bool isCreAndDes;

    private bool isAddForce;

    private bool isClick; 

    public LayerMask layerMask;

    [SerializeField]
    private float force;

    public GameObject ground;
    public Transform walls;
    private AudioSource theAudio;

    private PlayerFace playerFace;
    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        theAudio = GetComponent<AudioSource>();

        playerFace = transform.GetChild(0).GetComponent<PlayerFace>();
    }

    private void Update()
    {
        ///时间暂停  禁止输入
        if (Time.timeScale == 0) return;

        // Only the first touch's Began phase is handled, and touches over UI elements are ignored,
        // so buttons don't also act on the world.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                int fingerID = Input.GetTouch(0).fingerId;

                if (EventSystem.current.IsPointerOverGameObject(fingerID))
                {
                    return;
                }

                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                // Puts the point on the z = 0 plane of the game objects.
                pos.z = 0;

                // isClick blocks another edit for 0.2 seconds, until Timer clears it.
                if (isCreAndDes && !isClick)
                {
                    RaycastHit2D hit = HitAt(pos);
                    // An empty spot gets a new Ground piece under walls, which ChangeLevels later
                    // clears.
                    if (hit.collider == null)
                    {
                        Instantiate(ground, pos, Quaternion.identity,walls);
                        isClick = true;
                        Invoke("Timer", 0.2f);
                    }
                    else
                    {
                        if (hit.collider.CompareTag("Player"))
                        {
                            return;
                        }

                        // Only pieces still in creation state can be removed; pieces fixed by Open
                        // stay.
                        if (hit.collider.CompareTag("Ground")
                            && hit.collider.GetComponent<Ground>().isCreat)
                        {
                            Destroy(hit.collider.gameObject);
                            isClick = true;
                            Invoke("Timer", 0.2f);
                        }
                        
                    }
                }
                else
                {
                    // The ball launches only while IsInAir() returns false, that is, while something
                    // on layerMask overlaps it.
                    if (IsInAir())
                    {
                        return;
                    }
                    else if (isAddForce)
                    {
                        return;
                    }
                    else
                    {
                        // The direction is normalized, so the impulse always has size force
                        // whatever the touch distance; isAddForce then blocks another launch for
                        // 0.1 seconds.
                        rb.AddForce((pos - transform.position).normalized * force, ForceMode2D.Impulse);
                        isAddForce = true;
                        Invoke("Force", 0.1f);
                    }
                }
            }
        }
    }

    [ContextMenu("Test()")]
    private bool IsInAir()
    {
       // Checks a 1.05 by 1.05 box at the ball's position and rotation against layerMask.
       if( Physics2D.OverlapBox(transform.position, new Vector2(1.05f, 1.05f), transform.localEulerAngles.z, layerMask) !=null)
        {
            return false;
        }

        return true;
    }

    private RaycastHit2D HitAt(Vector3 pos)
    {
        // A zero-direction ray reports only a collider containing the point itself.
        return Physics2D.Raycast(pos, Vector2.zero);
    }

    public void Click()
    {
        if (isCreAndDes)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    [ContextMenu("Close")]
    public void Close()
    {
        velocity = rb.velocity;
        rb.bodyType = RigidbodyType2D.Static;
        isCreAndDes = true;
    }

    [ContextMenu("Open")]
    public void Open()
    {
        rb.bodyType = RigidbodyType2D.Dynamic;
        rb.velocity = velocity;
        isCreAndDes = false;

        // Every child of walls must carry a Ground component here.
        foreach (Transform item in walls)
        {
            item.GetComponent<Ground>().Change();
        }
    }

    private void Force()
    {
        isAddForce = false;
    }

    private void Timer()
    {
        isClick = false;
    }

    /// <summary>
    /// Any collision plays the hit sound and the face's hit animation.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        theAudio.Play();
        playerFace.Hit();
    }
}
