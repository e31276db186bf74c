/*
 * Snaps the flag onto the floor below it at start.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
    private int floorMask;

    private void Start()
    {
        floorMask = 1 << LayerMask.NameToLayer(Tag.fireFloor) | 1 << LayerMask.NameToLayer(Tag.waterFloor) | 1 << LayerMask.NameToLayer(Tag.bothFloor);
        // Checks up to 5 units down; if no floor is hit, the flag keeps its placed position.
        RaycastHit2D groundRay = Physics2D.Raycast(transform.position, Vector2.down, 5, floorMask);
        if (groundRay.collider != null)
            transform.position = groundRay.point;
    }
}
