using UnityEngine;

/// <summary>
/// Each frame asks the subclass for targetVelocity and moves the Rigidbody2D by it.
/// </summary>
public class PhysicsObject : MonoBehaviour
{
    protected Vector2 targetVelocity;
    protected Rigidbody2D rb2d;

    private void OnEnable()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        targetVelocity = Vector2.zero;
        ComputeVelocity();
    }

    private void FixedUpdate()
    {
        rb2d.velocity = targetVelocity;
    }

    protected virtual void ComputeVelocity()
    {
    }
}
