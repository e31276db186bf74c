/*
 * Ghost enemy that patrols between two points, turns to face its heading, and dies on touching a
 * "BothObstacle" trigger or when the stage raises its happiness event.
 */
using UnityEngine;

public class Ghost : MonoBehaviour
{
    [SerializeField] private float movementSpeed;
    [SerializeField] private Transform sourcePosition;
    [SerializeField] private Transform finishPosition;
    [SerializeField] private GameObject deadEffect;

    private Stage stage;
    private Vector3 target;
    private bool facingRight;
    private SpriteRenderer spriteRenderer;
    private bool isDead;

    private void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    private void Start()
    {
        facingRight = true;
        // Heads to the source point first, then alternates.
        target = sourcePosition.position;
        stage = FindObjectOfType<Stage>();
        // Subscribed here and removed in Dead, so the stage's event never calls a destroyed ghost.
        stage.happiness += Dead;
    }

    private void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * movementSpeed);

        // Exact comparison works because MoveTowards returns the target itself once it is within
        // one step.
        if (transform.position == target)
        {
            target = (target == sourcePosition.position ? finishPosition.position : sourcePosition.position);
        }

        if ((target.x > transform.position.x && !facingRight) || (target.x < transform.position.x && facingRight))
        {
            Flip();
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "BothObstacle")
        {
            Dead();
        }
    }

    private void Dead()
    {
        // Destroy takes effect after the frame, so a second call in the same frame does nothing.
        if (isDead) return;
        isDead = true;
        stage.happiness -= Dead;
        Instantiate(deadEffect, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    private void Flip()
    {
        facingRight = !facingRight;
        // Rotates the sprite child 180° about Y rather than scaling, so the root transform and its
        // collider stay unmirrored.
        spriteRenderer.transform.localEulerAngles += Vector3.up * 180f;
    }
}
