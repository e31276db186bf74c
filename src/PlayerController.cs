using UnityEngine;

/// <summary>
/// One hero. Child 0 holds its sprite and Animator; only the controlled hero takes input.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [SerializeField] private Character character;
    [SerializeField] private float speed;
    [SerializeField] private float jumpSpeed;
    // Length of the ray from the hero's centre down to the floor it stands on.
    [SerializeField] private float groundDistance;

    private string clip;
    private float horizontal;
    private bool control;
    private bool dead;
    private int floorMask;
    private Rigidbody2D rb2d;
    private Animator animator;
    private SpriteRenderer[] spriteRenderer;

    public float Horizontal { set => horizontal = value; }

    private void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
        spriteRenderer = GetComponentsInChildren<SpriteRenderer>();
        floorMask = 1 << LayerMask.NameToLayer(Tag.fireFloor) | 1 << LayerMask.NameToLayer(Tag.waterFloor) | 1 << LayerMask.NameToLayer(Tag.bothFloor);
    }

    private void Update()
    {
        if (dead)
        {
            return;
        }

        float move = control ? horizontal : 0;
        rb2d.velocity = new Vector2(move * speed, rb2d.velocity.y);

        if (move != 0)
        {
            transform.GetChild(0).localScale = new Vector3(move > 0 ? 1 : -1, 1, 1);
        }

        if (OnFloor())
        {
            Play(move != 0 ? Clip.walk : Clip.idle);
        }
    }

    private void OnDisable()
    {
        rb2d.velocity = Vector2.zero;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == Tag.deadZone && !dead)
        {
            dead = true;
            rb2d.velocity = Vector2.zero;
            Play(Clip.dead);
            GameManagement.instance.GameOver(character);
        }
    }

    public void Jump()
    {
        if (control && !dead && OnFloor())
        {
            rb2d.velocity = new Vector2(rb2d.velocity.x, jumpSpeed);
            Play(Clip.jump);
        }
    }

    /// <summary>
    /// The hero without control stops and is drawn inside; the controlled one is drawn outside.
    /// </summary>
    public void SwitchController(bool active)
    {
        control = active;

        for (int i = 0; i < spriteRenderer.Length; i++)
        {
            spriteRenderer[i].sortingLayerName = active ? Layer.outside : Layer.inside;
        }
    }

    public void Revival()
    {
        dead = false;
        clip = null;
        Play(Clip.idle);
    }

    // A clip is played only when it changes, so one that another script played (Cry) stays until the
    // hero moves.
    private void Play(string next)
    {
        if (next != clip)
        {
            clip = next;
            animator.Play(next);
        }
    }

    private bool OnFloor()
    {
        return Physics2D.Raycast(transform.position, Vector2.down, groundDistance, floorMask).collider != null;
    }
}
