/*
 * Steers a PhysicsObject toward a target by setting its target velocity to full speed along the
 * direction to the target.
 */
using UnityEngine;



public class PlayerPlatformerController : PhysicsObject
{
    public Transform target;
    public float maxSpeed = 7;
    public float jumpTakeOffSpeed = 7;

    private SpriteRenderer spriteRenderer;
    private Animator animator;

    // Use this for initialization
    void Awake ( )
    {
        spriteRenderer = GetComponent<SpriteRenderer> ( );
        animator = GetComponent<Animator> ( );
    }

    protected override void ComputeVelocity ( )
    {
        Vector2 dir = target . position - transform . position;
        // Normalizing keeps the speed at maxSpeed whatever the distance; at zero distance the
        // vector stays zero.
        dir = dir . normalized;

        print ( dir );

        targetVelocity = dir * maxSpeed;
    }
}
