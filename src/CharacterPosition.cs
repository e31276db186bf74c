/*
 * Spawn marker: on Awake it moves the object tagged for its chosen character onto its own
 * position.
 */
using UnityEngine;

public class CharacterPosition : MonoBehaviour
{
    public Character character;

    private void Awake()
    {
        if (character == Character.FireBoy)
            GameObject.FindGameObjectWithTag(Tag.fireBoy).transform.position = transform.position;
        if (character == Character.WaterGirl)
            GameObject.FindGameObjectWithTag(Tag.waterGirl).transform.position = transform.position;
    }
}
