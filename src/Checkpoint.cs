using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == Tag.fireBoy)
        {
            GameManagement.instance.SavePoint(Character.FireBoy);
        }

        if (collider.tag == Tag.waterGirl)
        {
            GameManagement.instance.SavePoint(Character.WaterGirl);
        }
    }
}
