/*
 * Moves a Rigidbody2D toward a target on each physics step. It casts along the planned move, and
 * on contact it replaces that move with a slide along the surface it hit.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using System . Collections;
using System . Collections . Generic;

public class PhysicsTest : MonoBehaviour
{
    public Transform target;
    protected Rigidbody2D rb2d;
    protected Vector2 velocity;
    protected ContactFilter2D contactFilter;
    public float speed = 1.0f;
    /// <summary>
    /// Cast writes at most 16 hits into this array, and any further contacts are dropped.
    /// </summary>
    protected RaycastHit2D [ ] hitBuffer = new RaycastHit2D [ 16 ];
    protected List<RaycastHit2D> hitBufferList = new List<RaycastHit2D> ( 16 );
    void OnEnable ( )
    {
        rb2d = GetComponent<Rigidbody2D> ( );

    }

    void Update ( )
    {
    }

    public void FixedUpdate ( )
    {
        Check ( );
        // The position is set directly, so the step computed by Check is applied as it is on each
        // FixedUpdate.
        rb2d . position = rb2d . position + velocity;
    }

    private void Check ( )
    {
        velocity = ( target . position - transform . position );
        // The direction is unit length, so each step is speed times the step time; Time.deltaTime
        // read inside FixedUpdate gives the fixed step.
        velocity = velocity . normalized * Time . deltaTime * speed;
        int count = rb2d . Cast ( velocity , contactFilter , hitBuffer , 1 );
        hitBufferList . Clear ( );
        for ( int i = 0; i < count; i++ )
        {
            hitBufferList . Add ( hitBuffer [ i ] );
        }
        for ( int i = 0; i < hitBufferList . Count; i++ )
        {
            Vector2 currentNormal = hitBufferList [ i ] . normal;
            // Turns the normal a quarter turn clockwise to get a tangent, so a floor normal of
            // (0,1) gives (1,0); when there are several hits, the last one sets the velocity.
            velocity = new Vector2 ( currentNormal . y , -currentNormal . x ) * Time . deltaTime * speed;
            Debug . DrawLine ( transform . position , new Vector2 ( currentNormal . y , -currentNormal . x ) , Color . red );
        }

    }
}
