using UnityEngine;

/// <summary>
/// The exit: once both heroes stand inside its trigger, the level is checked for a win.
/// </summary>
public class Goal : MonoBehaviour
{
    [SerializeField] private Transform fireBoyPosition;
    [SerializeField] private Transform waterGirlPosition;
    [SerializeField] private ParticleSystem particle;

    private bool fireBoyInside;
    private bool waterGirlInside;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Inside(collider, true);

        if (fireBoyInside && waterGirlInside)
        {
            GameManagement.instance.CheckWinner(fireBoyPosition, waterGirlPosition, particle);
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        Inside(collider, false);
    }

    private void Inside(Collider2D collider, bool inside)
    {
        if (collider.tag == Tag.fireBoy)
        {
            fireBoyInside = inside;
        }

        if (collider.tag == Tag.waterGirl)
        {
            waterGirlInside = inside;
        }
    }
}
