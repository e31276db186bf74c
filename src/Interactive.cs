/*
 * Carries players: a character that enters above this object's pivot becomes its child and moves
 * with it, and leaving the trigger detaches it.
 */
using UnityEngine;

public class Interactive : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "FireBoy" || collider.gameObject.tag == "WaterGirl")
        {
            collider.transform.parent = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "FireBoy" || collider.gameObject.tag == "WaterGirl")
        {
            // Entries from the side or below are ignored, so only characters standing on top ride
            // along.
            if (collider.transform.position.y > transform.position.y)
            {
                collider.transform.parent = gameObject.transform;
            }
        }
    }
}
