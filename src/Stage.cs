using System;
using UnityEngine;

/// <summary>
/// The level's root. Shows a hero's heart icon when its heart is collected and raises happiness once
/// both are shown.
/// </summary>
public class Stage : MonoBehaviour
{
    public event Action happiness;

    [SerializeField] private bool condition;
    [SerializeField] private GameObject fireBoyHeart;
    [SerializeField] private GameObject waterGirlHeart;

    /// <summary>
    /// True when the level needs both hearts before the exit counts.
    /// </summary>
    public bool Condition => condition;

    public void ActiveHeart(Character character)
    {
        (character == Character.FireBoy ? fireBoyHeart : waterGirlHeart).SetActive(true);

        if (fireBoyHeart.activeSelf && waterGirlHeart.activeSelf && happiness != null)
        {
            happiness();
        }
    }
}
